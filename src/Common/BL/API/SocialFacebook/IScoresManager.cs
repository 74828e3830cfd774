/*
 * Exposes the current score list, a ScoresUpdated event carrying the new list, and a flag for
 * whether the scores were updated remotely.
 */
using System.Collections.Generic;
using QuaneLio.Common.ML.API.SocialFacebook;
using UnityEngine;

namespace QuaneLio.Common.BL.API.SocialFacebook {

    public delegate void ScoresUpdatedHandler(IList<IScore> scores);
    
    public interface IScoresManager {
        event ScoresUpdatedHandler ScoresUpdated;
        IList<IScore> Scores { get; }
        bool ScoresRemotelyUpdated { get; }
    }

}
