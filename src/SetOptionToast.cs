using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 세트 옵션 토스트: 메시지 "a,b" 의 두 값을 각각의 글자 칸에 보여준다 (ToastControl).
/// </summary>
public class SetOptionToast : MonoBehaviour
{
    public void SetToast(int nValue1, int nValue2)
    {
        transform.Find("Message/Text1").GetComponent<Text>().text = nValue1.ToString();
        transform.Find("Message/Text2").GetComponent<Text>().text = nValue2.ToString();
    }
}
