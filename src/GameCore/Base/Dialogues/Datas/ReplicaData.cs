/*
 * One line of dialogue whose text and choices are stored as indices into arrays shared by the
 * whole dialogue.
 */
namespace GameCore.Base.Dialogues.Datas
{
    public class ReplicaData
    {
        #region Fields

        private ChoiceData[] _choices;
        private string[] _texts;

        #endregion


        #region Properties

        public int TextId { get; set; }
        public int[] ChoicesId { get; set; }

        public string Text => _texts[TextId];

        /// <summary>
        /// Goes through two indices: ChoicesId {4,7} with index 1 returns the shared choice at
        /// position 7.
        /// </summary>
        public ChoiceData GetChoice(int index)
        {
            return _choices[ChoicesId[index]];
        }

        #endregion


        #region Methods

        internal void Initialize(ChoiceData[] choices, string[] texts)
        {
            _choices = choices;
            _texts = texts;
        }

        #endregion
    }
}
