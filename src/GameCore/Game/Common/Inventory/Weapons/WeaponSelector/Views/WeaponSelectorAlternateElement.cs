/*
 * Serializable group of UI references for one weapon slot element, plus a WeaponKey set at
 * runtime; it holds data only and has no behavior.
 */
using GameCore.Game.UI.Systems.Buttons;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views
{
	[System.Serializable]
	public class WeaponSelectorAlternateElement
	{
		public Button SelectButton;
		public Image WeaponIcon;
		public Text BulletCountText;
		public Image NoWeaponImage;

        public GameObject WeaponArea;
        public GameObject ProgressBar;
        public Image FillImage;
        
        public Transform Transform;

		public Text ReloadText;
		public GameObject ReloadTextArea;
    
		public string WeaponKey { get; set; }
	}
}
