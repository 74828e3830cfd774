/*
 * Base progress view that holds a progress value never below zero. Its Draw does nothing;
 * subclasses override it.
 */
using UnityEngine;

namespace QuaneLio.MahjongBase.Progress
{
	
	public class ProgressView
	{
		private float _progress;
		public float Progress
		{ 
			get 
			{
				return _progress;
			}
			set 
			{ 
				_progress = value;
				
				// Negative values are clamped to 0; there is no upper bound.
				if (_progress < 0)
				{
					_progress = 0;
				}
			}
		}

		public ProgressView(float progress)
		{
			Progress = progress;
		}

		virtual public void Draw(Rect frame)
		{
		}
	}
}
