/*
 * Plain settings for one death-area step, filled from JSON by LitJson through the public setters.
 */
using General.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.DeathArea.Data
{
	public class DeathAreaStepData
	{
		public int StepIndex { get; set; }
		public float DecreaseTime { get; set; }
		public float TargetRadius { get; set; }
		public float DelayBefore { get; set; }
		public float DelayAfter { get; set; }
		public float Damage { get; set; }
	}
}
