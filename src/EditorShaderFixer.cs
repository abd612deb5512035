using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif


public class EditorShaderFixer : MonoBehaviour

{
	public static void FixEditorShader( GameObject obj)
	{
	}


}
