/*
 * Inspector-serialized row for one league: it shows the league's value range, marks the player's
 * league with an outline and icon, and toggles whether its button accepts clicks.
 */
using System;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;
using UnityEngine.UI;

namespace GameCore.Lobby.Leagues.RankWindow.View
{
    [Serializable]
    public class RankWindowElement
    {
        public ELeagueType LeagueType;

        public Text ValuesText;
        public Button Button;
        public Outline Outline;
        public Image IconImage;

        public void SetSelectedState(bool state)
        {
            Outline.enabled = state;
            IconImage.gameObject.SetActive(state);
        }

        public void SetInteractableState(bool state)
        {
            Button.interactable = state;
        }
    }
}
