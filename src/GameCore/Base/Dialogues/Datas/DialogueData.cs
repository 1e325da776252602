/*
 * A dialogue graph as read from JSON, whose replicas and choices refer into Texts and Choices by
 * index.
 */
namespace GameCore.Base.Dialogues.Datas
{
    public class DialogueData
    {
        #region Properties
        
        public int Start { get; set; }
        public ReplicaData[] Replicas { get; set; }
        public ChoiceData[] Choices { get; set; }
        public string[] Texts { get; set; }
        #endregion


        #region Methods

        /// <summary>
        /// Must run after deserialization and before any Text or GetChoice call. A missing Replicas
        /// or Choices array makes it throw.
        /// </summary>
        internal void Initialize()
        {
            foreach (ReplicaData replicaData in Replicas)
            {
                replicaData.Initialize(Choices, Texts);
            }

            foreach (ChoiceData choiceData in Choices)
            {
                choiceData.Initialize(Texts);
            }
        }

        #endregion
    }
}
