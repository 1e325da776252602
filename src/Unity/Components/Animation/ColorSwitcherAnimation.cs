/*
 * Cycles a mesh material's _TintColor through the serialized colors in order, blending each pair
 * over _deltaTime seconds and wrapping back to the first color.
 */
using UnityEngine;

namespace Unity.Components.Animation
{
    public class ColorSwitcherAnimation : MonoBehaviour
    {
        [SerializeField] private Color[] _colors;
        [SerializeField] private MeshRenderer _meshRenderer;
        [SerializeField] private float _deltaTime;

        private float _counterTime;
        private int _indexFrom;
        private int _indexTo;
        
        private void Start()
        {
            Next();
        }
        private void Update()
        {
            _counterTime += Time.deltaTime;
            if (_counterTime > _deltaTime)
            {
                _counterTime -= _deltaTime;
                Next();
            }
            _meshRenderer.material.SetColor("_TintColor", Color.Lerp(_colors[_indexFrom], _colors[_indexTo], _counterTime / _deltaTime));
        }
    
        private void Next()
        {
            _indexFrom = _indexTo;
            // Pre-increment then modulo wraps the target index: with three colors, Start gives 0
            // to 1, then the steps are 1 to 2 and 2 back to 0.
            _indexTo = ++_indexTo % _colors.Length;
        }
    }
}
