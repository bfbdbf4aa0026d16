/*
 * Gives a block a gravity-free Rigidbody2D falling at Speed from Start, so Speed must be set
 * first; destroying this component removes the body and halts the block.
 */
using UnityEngine;

/// <summary>
/// 自动移动的方块
/// </summary>
public class Move : MonoBehaviour
{   
    //速度
    public float Speed = 1;
    Rigidbody2D _Rigidbody2D;
    void Start()
    {   
        _Rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        _Rigidbody2D.gravityScale = 0f;
        _Rigidbody2D.velocity = new Vector2(0, -Speed);
    }

    void Update()
    {

    }

    void OnDestroy()
    {   
        Destroy(_Rigidbody2D); 
    }
}
