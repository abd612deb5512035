using System.Collections;
using NativeService;
using UnityEngine;

/// <summary>
/// API 명령(인증서버, 게임서버, 네이티브)의 코루틴을 씬 전환과 무관하게 돌리는 객체.
/// </summary>
public class CommandRunner : MonoBehaviour
{
    private static CommandRunner s_instance;

    public static void Run(IEnumerator routine)
    {
        if (s_instance == null)
        {
            s_instance = NSUtil.CreateComponent<CommandRunner>();
            DontDestroyOnLoad(s_instance.gameObject);
        }
        s_instance.StartCoroutine(routine);
    }
}
