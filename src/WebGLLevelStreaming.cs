/*
 * Static wrappers that pass a build index to Unity's Application streaming queries and return the
 * result unchanged.
 */
using UnityEngine;

public class WebGLLevelStreaming  {

	public static bool CanStreamedLevelBeLoaded(int levelIndex) {
		return Application.CanStreamedLevelBeLoaded(levelIndex);
	}

	public static float GetStreamProgressForLevel(int levelIndex) {
		return Application.GetStreamProgressForLevel(levelIndex);
	}

}
