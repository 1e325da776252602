/*
 * Screen-space label for one character, with a health readout that catches up smoothly. Each frame
 * it projects a world point to screen pixels and raises and shrinks itself with distance. It shows
 * only when it is in front of the camera and within the draw distance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Characters.Decals.Views
{
  public class DecalView : MonoBehaviour
  {
    private const float LerpSmoothing = 10f;

    [SerializeField]
    private float _yOffset;

    [SerializeField]
    private float _increaseByDistance;
    [SerializeField]
    private float _decreaseSizeByDistance;

    [SerializeField]
    private GameObject _nicknameObject;

    [SerializeField]
    private GameObject _hpObject;

    [Space(10f)]
    [SerializeField]
    private Text _nicknameText;

    [SerializeField]
    private Text _hpText;

    [SerializeField]
    private Image _fillHpImage;

    private RectTransform _rectTransform;
    private Vector2 _startSizeDelta;

    private float _currentDecalHp;

    private float _maxDistanceForDraw;

    private void OnEnable()
    {
      if( _rectTransform == null)
      {
        // Cached once; the starting size is the base that distance scaling multiplies.
        _rectTransform = transform as RectTransform;
        _startSizeDelta = _rectTransform.sizeDelta;
      }
    }

    public void SetNickname(string nickname)
    {
      _nicknameText.text = nickname;
    }

    public void SetVisibleHp(bool isVisible)
    {
      _hpObject.SetActive(isVisible);
    }

    public void SetVisibleNickname(bool isVisible)
    {
      _nicknameObject.SetActive(isVisible);
    }

    public void SetMaxDistanceForDraw(float distance)
    {
      _maxDistanceForDraw = distance;
    }

    public void UpdateHp(int hp, int maxHp)
    {
      // Each frame the shown value moves a fraction of the way toward hp: at 1/60 s the factor is
      // 10/60, so going from 0 to 100 shows 17 after one frame.
      if (Mathf.Round(_currentDecalHp) != hp)
      {
        _currentDecalHp = Mathf.Lerp(_currentDecalHp, hp, LerpSmoothing * Time.deltaTime);
        _hpText.text = $"{Mathf.Round(_currentDecalHp)}/{maxHp}";
      }
    }

    public void UpdatePosition(Vector3 position, float distance)
    {
      var plane = new Plane(UnityEngine.Camera.main.transform.forward, UnityEngine.Camera.main.transform.position);

      // Scales distance to a 60-degree field of view, so 40 units at 30 degrees counts as 20; the
      // scaled value is also the one compared with the draw distance.
      distance = distance * UnityEngine.Camera.main.fieldOfView / 60;

      var offset = _yOffset + (distance * _increaseByDistance);
      // For example, distance 20 with a factor of 0.01 gives 0.8 of the starting size.
      var decreaseSize = 1f - (distance * _decreaseSizeByDistance);

      var pos = UnityEngine.Camera.main.WorldToViewportPoint(position + Vector3.up * offset);
      var newPos = new Vector2(pos.x * Screen.width, Screen.height * pos.y);

      _rectTransform.position = newPos;
      _rectTransform.sizeDelta = _startSizeDelta * decreaseSize;
      gameObject.SetActive(plane.GetSide(position) && _maxDistanceForDraw >= distance);
    }
  }
}
