/*
 * Menu preview sprite that eases toward a target position and scale set by ShowPosition, and is
 * drawn as half-transparent black while its index is locked.
 */
using UnityEngine;

public class ViewBlock : MonoBehaviour {
    Vector3 _LastPosition;
    Vector3 _LastScale;
    SpriteRenderer _Renderer;

    void Update ()
    {
        // Each frame covers deltaTime / 0.2 of the remaining gap, about 8% per frame at 60 fps, so
        // the gap shrinks with roughly a 0.2 s time constant.
        transform.position += (_LastPosition - transform.position) * Time.deltaTime / 0.2f;
        transform.localScale += (_LastScale - transform.localScale) * Time.deltaTime / 0.2f;
    }

    public void OnStart(int index)
    {
        if (_Renderer == null) _Renderer = GetComponent<SpriteRenderer>();
        if (UserGameData._UserGameData.CheckLock(index))
        {
            _Renderer.color = new Color(0, 0, 0, 0.5f);
        }
    }

    public void ShowPosition(Vector3 pos,Vector3 scale,bool anmitor)
    {
        _LastPosition = pos;
        _LastScale = scale;
        if (anmitor)
        {
            return;
        }
        transform.position = _LastPosition;
        transform.localScale = scale;
    }
    public void UnLock()
    {
        // Uses the renderer fetched in OnStart, which must have run first.
        _Renderer.color = new Color(1, 1, 1, 1);
    }
}
