/*
 * Loads dialogue graphs from JSON text assets through a resource provider. It maps them to
 * DialogueData, initializes their cross-references and caches them by dialogue type. Either
 * LoadData overload must run for a type before GetDialogue can return it.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Base.Dialogues.Datas;
using GameCore.Base.Dialogues.Enums;
using GameCore.Base.Dialogues.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Base.Dialogues.Controllers
{
    public class DialoguesDataProvider : IDialoguesDataProvider
    {
        #region Fields

        private readonly IUnityResourceProvider _resourceProvider;
        private readonly Dictionary<EDialogType, DialogueData> _dialoguesData;

        #endregion


        #region Constructor

        public DialoguesDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
            _dialoguesData = new Dictionary<EDialogType, DialogueData>();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Dictionary.Add throws on a type already loaded, so each dialogue type can be loaded only
        /// once. A failure partway through the loop leaves earlier entries cached.
        /// </summary>
        public void LoadData(Dictionary<EDialogType, string> dialoguesJsonPath)
        {
            foreach (KeyValuePair<EDialogType, string> dialoguesPath in dialoguesJsonPath)
            {
                DialogueData dialogueData = LoadDataInternal(dialoguesPath.Value);
                dialogueData.Initialize();
                _dialoguesData.Add(dialoguesPath.Key, dialogueData);
            }
        }

        public void LoadData(EDialogType dialogType, string dialogueJsonPath)
        {
            DialogueData dialogueData = LoadDataInternal(dialogueJsonPath);
            dialogueData.Initialize();

            _dialoguesData.Add(dialogType, dialogueData);
        }

        /// <summary>
        /// Throws when the asset is missing or its text is empty. LitJson maps the JSON members
        /// onto DialogueData's public properties.
        /// </summary>
        private DialogueData LoadDataInternal(string dialogueJsonPath)
        {
            TextAsset textAsset = _resourceProvider.LoadAsset<TextAsset>(dialogueJsonPath);

            if (textAsset == null)
                throw new Exception($"Error. Json: {dialogueJsonPath} - not found in resources.");

            if (string.IsNullOrEmpty(textAsset.text))
                throw new Exception("Error. Json file is empty.");

            DialogueData dialogueData = JsonMapper.ToObject<DialogueData>(textAsset.text);

            return dialogueData;
        }

        public DialogueData GetDialogue(EDialogType dialogType)
        {
            // Throws KeyNotFoundException for a type that was never loaded.
            return _dialoguesData[dialogType];
        }

        #endregion
    }
}
