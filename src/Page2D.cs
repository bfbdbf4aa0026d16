/*
 * Base page whose enter and exit just show or hide its GameObject; subclasses call these first and
 * then add their own work.
 */
using UnityEngine;

/// <summary>
/// 基础页面
/// </summary>
public class Page2D : MonoBehaviour{

    public virtual void OnPageEnter(bool state)
    {
        gameObject.SetActive(true);
    }
    public virtual void OnPageExit()
    {
        gameObject.SetActive(false);
    }
}
