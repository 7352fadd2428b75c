/*
 * Static helpers for approximate float comparison, platform checks, angle wrapping, time
 * formatting, path shortening and stepping a value toward a target.
 */
using UnityEngine;

public static class ExtensionMethod {
	public static float FloatPrecision{ get{return 0.0001f;}}
	/// <summary>
	/// Two values count as equal only when they differ by strictly less than 0.0001.
	/// </summary>
	public static bool FloatEqule(float a,float b)
	{
		if(Mathf.Abs(a-b)<FloatPrecision)
		{
			return true;
		}
		return false;
	}
	public static bool FloatEquleZero(float a)
	{
		return FloatEqule(a,0.0f);
	}
	public static bool PcPlatform
	{
		get{
			if(Application.platform == RuntimePlatform.OSXEditor
				||Application.platform == RuntimePlatform.OSXPlayer
				||Application.platform == RuntimePlatform.OSXWebPlayer
				||Application.platform == RuntimePlatform.WindowsEditor
				||Application.platform == RuntimePlatform.WindowsPlayer
				||Application.platform == RuntimePlatform.WindowsWebPlayer)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// 特殊向量循环
	/// </summary>
	/// <returns>The vector.</returns>
	/// <param name="targetVector">Target vector.</param>
	public static Vector3 RepeatVectorBy180(Vector3 targetVector)
	{
		// Wraps each component into [-180, 180), so 270 becomes -90 and 180 becomes -180.
		targetVector.x	=Mathf.Repeat(targetVector.x+180.0f,360.0f)-180.0f;
		targetVector.y	=Mathf.Repeat(targetVector.y+180.0f,360.0f)-180.0f;
		targetVector.z	=Mathf.Repeat(targetVector.z+180.0f,360.0f)-180.0f;

		return targetVector;
	}
	public static Vector3 RepeatVectorBy360(Vector3 targetVector)
	{
		// Wraps each component into [0, 360), so -30 becomes 330.
		targetVector.x	=Mathf.Repeat(targetVector.x,360.0f);
		targetVector.y	=Mathf.Repeat(targetVector.y,360.0f);
		targetVector.z	=Mathf.Repeat(targetVector.z,360.0f);
		
		return targetVector;
	}
	/// <summary>
	/// For example, 3725.5 seconds gives hours 1, mins 2 and secs 5, so the short form is 62:05 and
	/// the long form is 01:02:05. With fractionLength 1 it appends .5, formatting the fraction 0.5
	/// and dropping its leading digit.
	/// </summary>
	public static string GetTimeTypeString(this float secondValue,int numLength=2,string splitStr=":",int fractionLength=0,bool longType=false)
	{
		string timeText = string.Empty;
		int timeint = Mathf.FloorToInt(secondValue);

		int hours		= timeint / 3600;
		int mins		= timeint % 3600 / 60;
		int secs		= timeint % 60;
		
		string formStyle = "D"+numLength.ToString();

		if (longType) {
			timeText +=hours.ToString(formStyle) + splitStr+mins.ToString(formStyle)+ splitStr+secs.ToString(formStyle);
		} else {	
			timeText +=(hours* 60+ mins).ToString(formStyle) + splitStr+secs.ToString(formStyle);
		}

		if(fractionLength>0)
		{
			timeText	+=(secondValue-timeint).ToString("F"+fractionLength.ToString()).Substring(1);
		}
		
		return timeText;
	}

	public static string GetShortProjectPath(string path)
	{
		string[] datas	= path.Split('/');
		string resultPath	= path;
		// Only paths over 50 characters with more than four segments are shortened. Segments
		// Assets, A, B, C, D, file.cs give Assets/.../C/D, keeping the first segment and the two
		// before the last.
		if(path.Length>50&&datas.Length>4)
		{
			resultPath	= datas[0]+"/.../"+datas[datas.Length-3]+"/"+datas[datas.Length-2];
		}
		
		return resultPath;
	}

	public static float MoveTowards(float currentValue,float targetValue,float maxDelta)
	{
		// Moves by maxDelta toward the target and snaps once within reach; from 1 toward 0.3 with
		// 0.5 it gives 0.5, then 0.3.
		if(Mathf.Abs(currentValue-targetValue)>Mathf.Abs(maxDelta))
		{
			if(currentValue>targetValue)
			{
				currentValue-=maxDelta;
			}else
			{
				currentValue+=maxDelta;
			}
		}else
		{
			currentValue	= targetValue;
		}

		return currentValue;
	}
}
