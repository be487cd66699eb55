using UnityEngine; 

using System;

public static class CustomDebug
{
    public static void Log(object i_Message)
    {
		bool is_log_output = false;

		#if( UNITY_EDITOR || DEBUG_BUILD )
		is_log_output = true;
		#else
		return;
		#endif

		if(is_log_output == false)
		{
			return;
		}


		Debug.Log (i_Message);
	}

    public static void Log(object i_Message, UnityEngine.Object i_Context)
    {
		bool is_log_output = false;

		#if( UNITY_EDITOR || DEBUG_BUILD )
		is_log_output = true;
		#else
		return;
		#endif

		if(is_log_output == false)
		{
			return;
		}

		Debug.Log (i_Message, i_Context);
    }

    public static void LogWarning(object i_Message)
    {
		bool is_log_output = false;

		#if( UNITY_EDITOR || DEBUG_BUILD )
		is_log_output = true;
		#else
		return;
		#endif

		if(is_log_output == false)
		{
			return;
		}

		Debug.LogWarning (i_Message);
    }

    public static void LogWarning(object i_Message, UnityEngine.Object i_Context)
    {
		bool is_log_output = false;

		#if( UNITY_EDITOR || DEBUG_BUILD )
		is_log_output = true;
		#else
		return;
		#endif

		if(is_log_output == false)
		{
			return;
		}

		Debug.LogWarning (i_Message, i_Context);
    }

    public static void LogError(object i_Message)
    {
		bool is_log_output = false;

		#if( UNITY_EDITOR || DEBUG_BUILD )
		is_log_output = true;
		#else
		return;
		#endif

		if(is_log_output == false)
		{
			return;
		}

		Debug.LogError (i_Message);
    }

    public static void LogError(object i_Message, UnityEngine.Object i_Context)
    {
		bool is_log_output = false;

		#if( UNITY_EDITOR || DEBUG_BUILD )
		is_log_output = true;
		#else
		return;
		#endif

		if(is_log_output == false)
		{
			return;
		}

		Debug.LogError (i_Message, i_Context);
    }
}
