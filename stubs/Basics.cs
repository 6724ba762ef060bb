// Stand-ins for Unity's values, time, settings and sound (nothing is played), UI text, Unity Ads (an ad service,
// not rebuilt) and the Standard Assets' CrossPlatformInput.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
	public static Vector3 zero => new(0, 0, 0);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 right => new(1, 0, 0);
	public static Vector3 forward => new(0, 0, 1);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);

	// A critically damped spring.
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
		float w = 2 / smoothTime;
		currentVelocity += ((target - current) * (w * w) - currentVelocity * (2 * w)) * Time.deltaTime;
		return current + currentVelocity * Time.deltaTime;
	}

	public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

// Holds Euler angles in [0, 360).
public struct Quaternion {
	public Vector3 eulerAngles;
	public static Quaternion identity => default;
	public static Quaternion Euler(Vector3 euler) => new() { eulerAngles = new(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };

	/// <summary>
	/// Blends each Euler angle along the shorter turn, unlike Unity, which blends quaternion
	/// components. For example, 350 to 10 at t 0.5 gives 0.
	/// </summary>
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		Vector3 p = a.eulerAngles, q = b.eulerAngles;
		return Euler(p + new Vector3(Turn(p.x, q.x), Turn(p.y, q.y), Turn(p.z, q.z)) * Math.Clamp(t, 0, 1));
	}

	static float Wrap(float angle) => (angle % 360 + 360) % 360;
	static float Turn(float from, float to) => (Wrap(to - from) + 180) % 360 - 180;
}

public static class Time {
	public static float deltaTime, time, timeScale = 1;
	public static int frameCount;
}

public record WaitForSeconds(float seconds);

public static class PlayerPrefs {
	static readonly Dictionary<string, int> ints = new();
	/// <summary>
	/// Values live only in memory for the run, unlike Unity, which keeps them between sessions.
	/// </summary>
	public static int GetInt(string key) => ints.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Application {
	public static void LoadLevel(int index) => Engine.next = index;
	public static void Quit() => Engine.quit = true;
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	public static void LogError(object message) => Log(message);
}

public static class Random {
	static readonly System.Random random = new();
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	public static int Range(int min, int max) => random.Next(min, max);
}

public class AudioSource : Component {
	public float pitch = 1;
	public bool isPlaying { get; private set; }
	bool paused;

	public void Play() => (isPlaying, paused) = (true, false);
	public void Stop() => isPlaying = paused = false;
	public void Pause() => (isPlaying, paused) = (false, isPlaying);
	public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
}

public class CanvasGroup : Component {
	public float alpha = 1;
}
}

namespace UnityEngine.UI {
public class Text : Component {
	public string text;
}
}

namespace UnityEngine.Advertisements {
public enum ShowResult { Failed, Skipped, Finished }

public class ShowOptions {
	public Action<ShowResult> resultCallback;
}

// An ad shows nothing and is watched to the end, unless a test sets another result.
public static class Advertisement {
	public static ShowResult result = ShowResult.Finished;
	/// <summary>
	/// Every zone is ready at once here, unlike Unity Ads, where an ad is ready only after it has
	/// loaded.
	/// </summary>
	public static bool IsReady(string zone) => true;

	public static void Show(string zone, ShowOptions options = null) {
		Console.WriteLine($"[ad shown: {zone}]");
		options?.resultCallback?.Invoke(result);
	}
}
}

namespace UnityStandardAssets.CrossPlatformInput {
public static class CrossPlatformInputManager {
	static readonly Dictionary<string, float> axes = new();
	public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	public static void SetAxis(string name, float value) => axes[name] = value;
}
}
