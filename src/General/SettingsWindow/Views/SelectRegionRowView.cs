/*
 * A single row of the server list that shows a region name with its latency, colours its select
 * button by latency band and switches the button on or off. After OnDestroy the ping and
 * interactable setters return early, so a ping callback that arrives after the row is destroyed
 * changes nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SelectRegionRowView : MonoBehaviour
    {
        [SerializeField]
        private Text _text;
        
        [SerializeField]
        private Button _selectButton;
        
        public CloudRegionCode Region { get; private set; }

        private string _regionName;

        private bool _destroyed;

        public void SetRegion(CloudRegionCode region)
        {
            Region = region;
            // The upper-cased name is cached so each ping update reuses it; SetPing before
            // SetRegion prints an empty name.
            _regionName = Region.ToString().ToUpper();
        }
        
        public void SetPing(int ping)
        {
            if (_destroyed)
            {
                return;
            }
            
            // Bands: 1 to 75 ms green, 76 to 150 yellow, above 150 red, each multiplied by 0.7,
            // which scales alpha too. For example, 120 gives yellow and the text "NAME: 120 ms.".
            if (ping > 0)
            {
                if (ping <= 75)
                {
                    _selectButton.image.color = Color.green * 0.7f;
                }
                else if (ping <= 150)
                {
                    _selectButton.image.color = Color.yellow * 0.7f;
                }
                else
                {
                    _selectButton.image.color = Color.red * 0.7f;
                }
                _text.text = string.Format("{0}: {1} ms.", _regionName, ping);
            }
            else if (ping == 0)
            {
                // Zero is the waiting state given to new rows, and the button colour is left as it
                // was.
                _text.text = string.Format("{0}: wait..", _regionName);
            } 
            else if (ping == -1)
            {
                // Minus one marks a failed lookup; any other negative value leaves the row
                // unchanged.
                _text.text = string.Format("{0}: unknow", _regionName);
            }
        }
        
        public void SetInteractable(bool interactable)
        {
            if (_destroyed)
            {
                return;
            }
            _selectButton.interactable = interactable;
        }
        
        public void SetSelectCallback(Action onSelect)
        {
            // Clears earlier listeners so repeated calls leave exactly one select callback.
            _selectButton.onClick.RemoveAllListeners();
            _selectButton.onClick.AddListener(() => onSelect?.Invoke());
        }
        
        #region Unity lifecycle

        public void OnDestroy()
        {
            _destroyed = true;
        }

        #endregion
    }
}
