/*
 * Multiplies the local X and Y scale by scaleValue each time Squeeze is called; Z is left
 * unchanged.
 */
using UnityEngine;

public class SqueezeForIphoneX : MonoBehaviour
{

    public Vector2 scaleValue = Vector2.one;

    public void Squeeze()
    {
        Vector3 _scale = transform.localScale;
        _scale.x *= scaleValue.x;
        _scale.y *= scaleValue.y;
        transform.localScale = _scale;
    }
}
