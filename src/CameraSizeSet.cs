/*
 * On Android and iOS, each frame records the screen size and raises the orthographic size above
 * 1.2 for screens taller than 50:30. For example, 1080x2400 gives about 4.44.
 */
using UnityEngine;

public class CameraSizeSet : MonoBehaviour
{
	public static int screenw, screenh;

    void Update()
    {
		// 実機でのみ
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			screenw = Screen.width;
			screenh = Screen.height;
    		if (screenh/30.0f/(screenw/50.0f) <= 1.0f) {
    			GetComponent<Camera>().orthographicSize = 1.2f;
    		} else {
    			GetComponent<Camera>().orthographicSize = screenh/30.0f/(screenw/50.0f)*1.2f;
    		}
		}
    }
}
