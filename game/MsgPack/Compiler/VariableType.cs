/*
 * Two-value enum separating Local variables from Arg variables.
 */
namespace MsgPack.Compiler
{
	//--------------------------------------------------
	// Defines.
	//--------------------------------------------------
	public enum VariableType
	{
		Local,
		Arg,
	}
}
