/*
 * The game's view of the mouse and of the keys the player bound (StaticSave). The mouse
 * displacement is the drag of the left button since the previous frame, in world units of the game
 * camera: zero on the frame of the press, or when it was not asked the frame before.
 */
using UnityEngine;

public class InputWrapper
{
	/// <summary>
	/// Bound keys, in the order of SaveData's key table.
	/// </summary>
	public enum KeyType
	{
		Up = 0,
		Down,
		Left,
		Right,
		InventorySlot1,
		InventorySlot2,
		InventorySlot3
	}

	private static InputWrapper s_Wrapper = new InputWrapper();

	private Vector3 m_LastMousePosition;
	private int m_LastMouseFrame = -1;

	public static InputWrapper Wrapper
	{
		get { return s_Wrapper; }
	}

	public Vector3 GetMousePosition()
	{
		return Input.mousePosition;
	}

	/// <summary>
	/// True on the frame the left button is released.
	/// </summary>
	public bool GetMouseClic()
	{
		return Input.GetMouseButtonUp(0);
	}

	public Vector2 GetMouseDisplacement()
	{
		Vector3 position = Input.mousePosition;
		Vector3 displacement = Vector3.zero;

		if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && m_LastMouseFrame == Time.frameCount - 1)
		{
			displacement = position - m_LastMousePosition;

			// pixels to world units
			Camera camera = Camera.main;
			tk2dCamera tkCamera = camera != null ? camera.GetComponent<tk2dCamera>() : null;
			if (tkCamera != null)
				displacement /= tkCamera.zoomScale;
		}

		m_LastMousePosition = position;
		m_LastMouseFrame = Time.frameCount;
		return displacement;
	}

	public bool GetCameraUpButton()
	{
		return Input.GetKey(StaticSave.GetKey(KeyType.Up));
	}

	public bool GetCameraDownButton()
	{
		return Input.GetKey(StaticSave.GetKey(KeyType.Down));
	}

	public bool GetCameraLeftButton()
	{
		return Input.GetKey(StaticSave.GetKey(KeyType.Left));
	}

	public bool GetCameraRightButton()
	{
		return Input.GetKey(StaticSave.GetKey(KeyType.Right));
	}
}
