/*
 * Empty Body subclass; no fields are declared on it.
 */
namespace ClientCommon.CommandBody
{
	public class EquipSkillResponseBody : Body
	{
	}
}
