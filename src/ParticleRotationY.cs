using UnityEngine;

/// <summary>
/// 시전자와 떨어져 재생되는 이펙트가 시전자가 바라보는 방향(y 회전)을 따르게 한다.
/// </summary>
public class ParticleRotationY : MonoBehaviour
{
    public void SetRotationY(float fRotationY)
    {
        Vector3 eulerAngles = transform.eulerAngles;
        transform.eulerAngles = new Vector3(eulerAngles.x, fRotationY, eulerAngles.z);
    }
}
