/*
 * Tracks a countdown by accumulating elapsed time, and reports the remaining time and a progress
 * fraction that falls from 1 to 0. Extra time is granted by subtracting from elapsed time, never
 * below zero.
 */
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Progress
{
    public class CountDownController
    {
        private const double EPSILON = 0.01;

        public CountDownController(float countDownTimeInSeconds)
        {
            CountDownTimeInSeconds = countDownTimeInSeconds;
        }

        public void AddElapsedTimeInSeconds(float elapsedTimeInSeconds)
        {
            ElapsedTime += elapsedTimeInSeconds;
        }

        public void AddExtraTimeInSeconds(float extraTimeInSeconds)
        {
            // With 75 s elapsed, adding 100 s of extra time clamps elapsed to 0 and restores full
            // progress.
            ElapsedTime -= extraTimeInSeconds;

            if(ElapsedTime < 0)
            {
                ElapsedTime = 0;
            }
        }

        public float Progress
        {
            get
            {
                // Elapsed time within 0.01 of zero reports full progress. Otherwise a 300 s
                // countdown with 75 s elapsed gives 225 / 300 = 0.75.
                if(Math.Abs(ElapsedTime) < EPSILON)
                {
                    return 1.0f;
                }

                float result = RemainingTimeInSeconds / CountDownTimeInSeconds;

                if(result > 1.0f)
                {
                    result = 1.0f;
                }

                return result;
            }
        }

        public float RemainingTimeInSeconds
        {
            get { return Mathf.Max(CountDownTimeInSeconds - ElapsedTime, 0); }
        }

        public float CountDownTimeInSeconds { get; private set; }

        public float ElapsedTime { get; private set; }
    }
}
