/*
 * Static helpers: per-world save key lookup, conversions between pixel, normalized (0 to 1) and
 * world coordinates for orthographic cameras, on-screen tests and clamping, level and grid bounds,
 * and letter-to-number conversions. Overloads without a camera use
 * MainCameraControls.instance.camera, and the point conversions funnel into
 * NormalizedScreenPointToWorldPosition, which derives world coordinates from the camera's
 * orthographicSize, aspect ratio and position rather than calling Unity's ScreenToWorldPoint.
 */
using UnityEngine;
using System.Collections.Generic;

public static class HelperFunctions {
	
	
	public enum SaveKey {
		NONE = -1,
		WORLD1 = 1,
		WORLD2 = 2,
		WORLD3 = 3,
	};
	
	static string saveKeyWorld1 = "BRASANO_2014_minimo_gamestateprogress_loveYourProgrammer_world1";
	static string saveKeyWorld2 = "BRASANO_2014_minimo_gamestateprogress_loveYourProgrammer_world2";
	static string saveKeyWorld3 = "BRASANO_2014_minimo_gamestateprogress_loveYourProgrammer_world3";
	
	/// <summary>
	/// NONE and any undefined value log an error and return null, so callers get no key.
	/// </summary>
	public static string GetSaveString(SaveKey key){
		switch (key){
		
		case SaveKey.WORLD1:
			return saveKeyWorld1;
		case SaveKey.WORLD2:
			return saveKeyWorld2;
		case SaveKey.WORLD3:
			return saveKeyWorld3;
		default:
			Debug.LogError("Could not return world key because enum "+key+" is not defined");
			return null;
		}
	}
	
	public static Vector3 ScreenPointToWorldPosition(Vector2 screenPoint, float depth, Camera camera){
		// Divides by this camera's pixel size, whereas the overload below normalizes by the main
		// camera's size.
		return NormalizedScreenPointToWorldPosition( new Vector2(screenPoint.x / camera.pixelWidth, screenPoint.y / camera.pixelHeight), depth, camera);
	}
	public static Vector3 ScreenPointToWorldPosition(Vector2 screenPoint, float depth = 0) {
		return NormalizedScreenPointToWorldPosition( ScreenPointToNormalizedScreenPoint(screenPoint), depth );
	}
	public static Vector3 NormalizedScreenPointToWorldPosition(Vector2 screenPoint, float depth = 0) {		
		return NormalizedScreenPointToWorldPosition(screenPoint, depth, MainCameraControls.instance.camera);
	}
	public static Vector3 NormalizedScreenPointToWorldPosition(Vector2 screenPoint, float depth, Camera camera) {
		// Maps 0..1 to -1..1, scales by orthographicSize (half the view height) and, for x, by the
		// aspect ratio, then offsets by the camera position. Example: size 5, 1920x1080, camera at
		// (0,0), point (1, 0.5) gives x about 8.89 and y 0.
		float y = ((screenPoint.y * 2) - 1) * camera.orthographicSize + camera.transform.position.y;
		float x = ((screenPoint.x * 2) - 1) * camera.orthographicSize * ((float)camera.pixelWidth / camera.pixelHeight) + camera.transform.position.x;
		
		return new Vector3(x, y, depth);
	}
	
	public static Vector2 ScreenDistanceToWorldDistance(Vector2 distance){
		return NormalizedScreenDistanceToWorldDistance( new Vector2(distance.x / MainCameraControls.instance.camera.pixelWidth, distance.y / MainCameraControls.instance.camera.pixelHeight) , MainCameraControls.instance.camera);
	}
	public static Vector2 ScreenDistanceToWorldDistance(Vector2 distance, Camera camera){
		return NormalizedScreenDistanceToWorldDistance( new Vector2(distance.x / camera.pixelWidth, distance.y / camera.pixelHeight) , camera);
	}
	public static Vector2 NormalizedScreenDistanceToWorldDistance(Vector2 distance){
		return NormalizedScreenDistanceToWorldDistance(distance, MainCameraControls.instance.camera);
	}
	public static Vector2 NormalizedScreenDistanceToWorldDistance(Vector2 distance, Camera camera){
		// No camera position offset, since a distance doesn't depend on where the camera sits.
		float y = distance.y * camera.orthographicSize;
		float x = distance.x * camera.orthographicSize * ((float)camera.pixelWidth / camera.pixelHeight);
		
		return new Vector2(x, y);
	}
	
	public static Rect NormalizedScreenRectToWorldRect(Rect screenRect){
		return NormalizedScreenRectToWorldRect(screenRect, MainCameraControls.instance.camera);
	}
	public static Rect NormalizedScreenRectToWorldRect(Rect screenRect, Camera camera){
		// Converts the two corners and takes their difference as width and height; the Vector3
		// results narrow to Vector2.
		Vector2 minPoint = NormalizedScreenPointToWorldPosition(new Vector2(screenRect.xMin, screenRect.yMin), 0, camera);
		Vector2 maxPoint = NormalizedScreenPointToWorldPosition(new Vector2(screenRect.xMax, screenRect.yMax), 0, camera);
		return new Rect(minPoint.x, minPoint.y, maxPoint.x - minPoint.x, maxPoint.y - minPoint.y);
	}
	
	public static Vector3 WorldPositionFromCameraToCamera(Vector2 worldPoint, Camera fromCamera, Camera toCamera){
		// Depth defaults to 1.
		return WorldPositionFromCameraToCamera(worldPoint, fromCamera, toCamera, 1);
	}
	public static Vector3 WorldPositionFromCameraToCamera(Vector2 worldPoint, Camera fromCamera, Camera toCamera, float depth){
		// Projects the point to pixels in fromCamera, then reads the same pixels as a world
		// position in toCamera; both the input z and the pixel depth are dropped by the Vector2
		// conversions.
		return ScreenPointToWorldPosition( WorldToScreenPoint(worldPoint, fromCamera), depth, toCamera);
	}
	
	
	// Returns the point in normalized screen space for a screen point. Normalized screen space is between (0,0) and (1,1)
	public static Vector2 ScreenPointToNormalizedScreenPoint(Vector2 screenPoint){
		// Always divides by the main camera's pixel size, whatever camera the point came from.
		return new Vector2( screenPoint.x / MainCameraControls.instance.camera.pixelWidth, screenPoint.y / MainCameraControls.instance.camera.pixelHeight);
	}
	
	// Returns the screen point for a world position. 
	public static Vector3 WorldToScreenPoint(Vector3 worldPoint){
		return WorldToScreenPoint(worldPoint, MainCameraControls.instance.camera);
	}
	public static Vector3 WorldToScreenPoint(Vector3 worldPoint, Camera camera){
		return camera.WorldToScreenPoint(worldPoint);
	}
	
	// Returns the position for a world position. Normalized screen space is between (0,0) and (1,1) with a depth
	public static Vector3 WorldToNormalizedScreenPoint(Vector3 worldPoint){
		return WorldToNormalizedScreenPoint(worldPoint, MainCameraControls.instance.camera);
	}
	public static Vector3 WorldToNormalizedScreenPoint(Vector3 worldPoint, Camera camera){
		Vector3 screenPoint = WorldToScreenPoint(worldPoint, camera);
		// Keeps the depth from Unity's WorldToScreenPoint as z.
		return new Vector3( screenPoint.x / camera.pixelWidth, screenPoint.y / camera.pixelHeight, screenPoint.z);
	}
	
	/*
	* Check if a world point is on the screen
	*/
	public static bool IsWorldPointOnScreen(Vector3 worldPoint){
		return IsWorldPointOnScreen(worldPoint, MainCameraControls.instance.camera);
	}
	public static bool IsWorldPointOnScreen(Vector3 worldPoint, Camera camera){
		Vector3 screenPos = WorldToScreenPoint(worldPoint, camera);

		// Points exactly on the screen edge count as on screen.
		if (screenPos.x < 0 || screenPos.y < 0 || screenPos.x > camera.pixelWidth || screenPos.y > camera.pixelHeight){
			//The object is out of the screen
			return false;
		}else{
			//The object is on the screen
			return true;
		}
	}
	
	/*
	* Check if a position is within the camera (x and y)
	*/
	public static bool IsPositionWithinCamera(Vector3 position){
		return IsPositionWithinCamera(position, MainCameraControls.instance.camera);
	}
	public static bool IsPositionWithinCamera(Vector3 position, Camera camera){
		
		if (!IsPositionWithinCamera_Xaxis(position, camera)){
			return false;
		}
		
		if (!IsPositionWithinCamera_Yaxis(position, camera)){
			return false;
		}
		
		return true;
	}
	
	/*
	* Check if a position is within the cameras x axis
	*/
	public static bool IsPositionWithinCamera_Xaxis(Vector3 position){
		return IsPositionWithinCamera_Xaxis(position, MainCameraControls.instance.camera);
	}
	public static bool IsPositionWithinCamera_Xaxis(Vector3 position, Camera camera){
		Vector3 screenPos = WorldToScreenPoint(position, camera);

		if (screenPos.x < 0 || screenPos.x > camera.pixelWidth){
			//The object is out of the screen
			return false;
		}
		return true;
	}
	
	/*
	* Check if a position is within the cameras y axis
	*/
	public static bool IsPositionWithinCamera_Yaxis(Vector3 position){
		return IsPositionWithinCamera_Yaxis(position, MainCameraControls.instance.camera);
	}
	public static bool IsPositionWithinCamera_Yaxis(Vector3 position, Camera camera){
		Vector3 screenPos = WorldToScreenPoint(position, camera);

		if (screenPos.y < 0 || screenPos.y > camera.pixelHeight){
			//The object is out of the screen
			return false;
		}
		return true;
	}
	
	
	public static Vector3 GetNearestPositionWithInCameraWithMargin(Vector3 position, float margin){
		return GetNearestPositionWithInCameraWithMargin(position, margin, MainCameraControls.instance.camera);
	}
	
	public static Vector3 GetNearestPositionWithInCameraWithMargin(Vector3 position, float margin, Camera camera){
		
		Vector3 returnPosition = position;
		
		// Each axis is clamped on its own, so a point off to the left but vertically visible keeps
		// its y.
		if (!IsPositionWithinCamera_Xaxis(position, camera)){
			Vector2 normalizedMarginPoint;
			if ( WorldToScreenPoint(position, camera).x < 0){
				// margin is a fraction of the screen; e.g. 0.1 puts x at 10% of the width in from
				// the left edge. Only x of the converted point is used, so the 0 here has no
				// effect.
				normalizedMarginPoint = new Vector2(margin, 0);
			}else{
				normalizedMarginPoint = new Vector2(1 - margin, 0);
			}
			returnPosition.x = NormalizedScreenPointToWorldPosition( normalizedMarginPoint, 0, camera).x ;
		}
		
		if (!IsPositionWithinCamera_Yaxis(position, camera)){
			Vector2 normalizedMarginPoint;
			if ( WorldToScreenPoint(position, camera).y < 0){
				normalizedMarginPoint = new Vector2(0, margin);
			}else{
				normalizedMarginPoint = new Vector2(0, 1 - margin);
			}
			returnPosition.y = NormalizedScreenPointToWorldPosition( normalizedMarginPoint, 0, camera ).y;
		}
		
		return returnPosition;
	}
	
	/*
	* Return the available grid size
	*/
	public static Rect GetAvailableGridSize(){
		return TheGrid.instance.GetUnlockedGrid();
	}
	
	/*
	* Returns level size size
	*/
	public static Rect GetLevelSize(){
		return MainCameraControls.instance.levelSize;
	}
	
	/*
	* Converts a char into its alphabet position
	*/
	public static int CharToAlphabetPosition(char c){
		// Lowercases first; æ, ø and å take 26 to 28 after z, and every other character has 97,
		// the code of 'a', subtracted, so 'a' is 0 and 'z' is 25. Characters outside these letters
		// give positions outside 0 to 28, e.g. a space gives -65.
		char letter = c.ToString().ToLower()[0];
		if (letter.ToString() == "æ") return 26;
		if (letter.ToString() == "ø") return 27;
		if (letter.ToString() == "å") return 28;
		return letter - 97;
	}
	
	/*
	* Convert a number to its alphabet char version
	*/
	public static char AlphabetPositionToChar(int alphabetPosition){
		// Adds 97, so 0 gives 'a' and 25 gives 'z'; only 0 to 25 round-trip through
		// CharToAlphabetPosition.
		return (char) (alphabetPosition + 97);
	}
	
	/*
	* Convert a string to a list of numbers corresponding alphabet position
	*/
	public static List<int> ConvertStringToNumbers(string s){
		List<int> intList = new List<int>();
		
		for (int i = 0; i < s.Length; i++){
			intList.Add(CharToAlphabetPosition(s[i]));
		}
		
		return intList;
	}
	
	/*
	* Convert a string to a list of CharTypes
	*/
	public static List<CharType> ConvertStringToCharTypes(string s){
		List<CharType> charTypeList = new List<CharType>();
		
		for (int i = 0; i < s.Length; i++){
			// Each position is cast straight to CharType with no range check.
			charTypeList.Add((CharType) CharToAlphabetPosition(s[i]));
		}
		
		return charTypeList;
	}
	
}
