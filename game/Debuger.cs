/*
 * Logs an error with its stack trace when a condition is false, without throwing.
 */
using UnityEngine;

public class Debuger
{
	public static void Assert( bool value )
	{
		try{
			if(!value)throw new UnityException("Assertion Error Occured.");
		}catch(UnityException ex){
			Debug.LogError(ex.Message+"\n"+ex.StackTrace);
		}
	}
}
