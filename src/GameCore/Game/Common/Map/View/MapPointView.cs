/*
 * Drives one UI map marker: its image visibility, z rotation, uniform scale and animator triggers
 * for die, spawn and shot. IsActive gates the display, so once a point is inactive, SetShow cannot
 * bring the image back and PlayShotAnimation does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Map.View
{
    public class MapPointView : MonoBehaviour
    {
        private const string DieTrigger = "Die";
        private const string SpawnTrigger = "Spawn";
        private const string ShotTrigger = "Shot";

        [SerializeField] private Image _pointImage;
        [SerializeField] private Animator _animator;

        private bool _isActive = true;

        public RectTransform RectTransform => GetComponent<RectTransform>();

        public bool IsActive
        {
            get => _isActive;
            // Turning inactive hides the image at once, but turning active again does not show it;
            // a later SetShow(true) is needed for that.
            set
            {
                _isActive = value;
                if (!_isActive)
                    _pointImage.enabled = false;
            }
        }

        public void SetShow(bool isShow)
        {
            _pointImage.enabled = _isActive && isShow;
        }

        public void SetRotate(float angle)
        {
            // The angle is negated, so for example 90 gives a z rotation of -90.
            transform.localEulerAngles = new Vector3(0, 0, -angle);
        }

        public void SetScale(float scale)
        {
            transform.localScale = Vector3.one * scale;
        }

        public void PlayDieAnimation()
        {
            _animator.SetTrigger(DieTrigger);
        }

        public void PlaySpawnAnimation()
        {
            _animator.SetTrigger(SpawnTrigger);
        }

        public void PlayShotAnimation()
        {
            if (_isActive)
                _animator.SetTrigger(ShotTrigger);
        }
    }
}
