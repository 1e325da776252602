/*
 * Hands the loading scene's progress bar view to setup code through one Inspector-assigned field.
 */
using UnityEngine;
using Engine.Entities.SceneLoadProgressBar.Views;

namespace Infrastructures.MonoBehaviorStorages
{
    public class LoadingMonoBehaviorStorage : MonoBehaviour
    {
        public SceneLoadProgressBarView ProgressBarControllerView;
    }
}
