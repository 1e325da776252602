/*
 * One dialogue choice read from JSON. Text indexes TextId into the texts array given by
 * Initialize, so it fails before Initialize runs. For Next actions, Args holds the target replica
 * index.
 */
using GameCore.Base.Dialogues.Enums;

namespace GameCore.Base.Dialogues.Datas
{
    public class ChoiceData
    {
        #region Fields

        private string[] _texts;

        #endregion
        
        #region Properties

        public int TextId { get; set; }
        public EDialogActionType ActionType { get; set; }
        public int Args { get; set; }
        public string Text => _texts[TextId];
        #endregion


        #region Methods

        internal void Initialize(string[] texts)
        {
            _texts = texts;
        }

        #endregion
    }
}
