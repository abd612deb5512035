using UnityEngine;

public static class AnimatorExtension
{
	/// <summary>
	/// 매개변수 이름이 있는지 확인
	/// </summary>
	public static bool ExistParameter(this Animator ani, string name)
	{
		for(int i = 0; i < ani.parameterCount; ++i)
		{
			if(ani.parameters[i].name.Equals(name))
				return true;
		}
		return false;
	}
}
