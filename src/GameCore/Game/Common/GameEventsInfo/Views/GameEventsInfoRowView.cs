/*
 * A pooled feed row that shows one GameEventInfo and removes itself after a fixed time.
 * SetDependences and SetDespawnCallback must accompany SetData, because DespawnRowView uses the
 * pool wrapper and reports to the callback. SetData fills the texts and the icon and starts a 3.5
 * second countdown. Update decrements that countdown each frame and despawns the row once it
 * reaches zero.
 */
using System;
using GameCore.Enums;
using GameCore.Game.Common.GameEventsInfo.Data;
using General.Pool.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.GameEventsInfo.Views
{
    public class GameEventsInfoRowView: MonoBehaviour
    {
        private const float ShowTimeDuration = 3.5f;
        
        [SerializeField] private Text _playerSenderText;
        
        [SerializeField] private Text _playerTargetText;
        
        [SerializeField] private Image _iconImage;

        private Action<GameEventsInfoRowView> _onDespawnCallback;
        private IPoolWrapper _poolsWrapper;
        private float? _timer;
        
        public void SetDespawnCallback(Action<GameEventsInfoRowView> callback)
        {
            _onDespawnCallback = callback;
        }

        public void SetDependences(IPoolWrapper poolsWrapper)
        {
            _poolsWrapper = poolsWrapper;
        }
    
        public void SetData(GameEventInfo gameEventInfo)
        {
            // Join and leave rows show one name, written into the target text with the sender text
            // hidden; every other event shows both sender and target.
            if (gameEventInfo.EventType == EGameEvent.PlayerJoin)
            {
                _playerTargetText.text = gameEventInfo.PlayerSender;
                _playerSenderText.gameObject.SetActive(false);
                _playerTargetText.gameObject.SetActive(true);
            }
            else if (gameEventInfo.EventType == EGameEvent.PlayerLeave)
            {
                _playerTargetText.text = gameEventInfo.PlayerSender;
                _playerSenderText.gameObject.SetActive(false);
                _playerTargetText.gameObject.SetActive(true);
            }
            else
            {
                _playerSenderText.text = gameEventInfo.PlayerSender;
                _playerTargetText.text = gameEventInfo.PlayerTarget;
                _playerSenderText.gameObject.SetActive(true);
                _playerTargetText.gameObject.SetActive(true);
            }

            _iconImage.sprite = gameEventInfo.Icon;
            
            _timer = ShowTimeDuration;
        }

        public void DespawnRowView()
        {
            // Clearing the timer stops Update from despawning the row again while it sits in the
            // pool.
            _timer = null;
            
            _poolsWrapper.Despawn(gameObject);
            
            _onDespawnCallback?.Invoke(this);
            // The callback is dropped after one use, so a repeated DespawnRowView does not report
            // the same row twice; DrawEvent sets a new callback on each spawn.
            _onDespawnCallback = null;
        }

        private void Update()
        {
            if (_timer != null)
            {
                // At 60 frames per second each tick subtracts about 0.0167, so 3.5 seconds run out
                // after roughly 210 frames.
                _timer -= Time.deltaTime;

                if (_timer <= 0f)
                {
                    DespawnRowView();
                }
            }
        }
    }
}
