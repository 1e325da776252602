/*
 * Declares a store of dialogue data loaded from JSON paths, either for one dialogue type at a time
 * or from a map of types to paths. The data is then read back per type.
 */
using GameCore.Base.Dialogues.Datas;
using GameCore.Base.Dialogues.Enums;
using System.Collections.Generic;

namespace GameCore.Base.Dialogues.Interfaces
{
    public interface IDialoguesDataProvider
    {
        void LoadData(EDialogType dialogType, string dialogueJsonPath);
        void LoadData(Dictionary<EDialogType, string> dialoguesJsonPath);

        DialogueData GetDialogue(EDialogType dialogType);
    }
}
