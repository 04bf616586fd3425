/*
 * An object that walks on a floor: the player "Perso", the PNJs and the objects carried by
 * conveyor belts. It follows grid paths, faces an angle (degrees, 0 = down, 90 = left), plays its
 * clips and, for the player, hides in boxes, loading zones or behind a newspaper.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Characters/MovingObject")]
public class MovingObject : MonoBehaviour
{
	public enum HiddenMode
	{
		None,
		Box,
		LoadingZone,
		Newspaper
	}

	public Floor m_CurrentFloor;
	public Grid m_Grid;

	public void ChangeFloor(Floor floor)
	{
		throw new System.NotImplementedException();
	}

	public Grid GetGrid()
	{
		throw new System.NotImplementedException();
	}

	public float GetAngle()
	{
		throw new System.NotImplementedException();
	}

	public void Orient(float angle)
	{
		throw new System.NotImplementedException();
	}

	public void Move(GridPath path)
	{
		throw new System.NotImplementedException();
	}

	public void MoveToDonut(GridPath path)
	{
		throw new System.NotImplementedException();
	}

	public bool IsMoving()
	{
		throw new System.NotImplementedException();
	}

	public void Stop()
	{
		throw new System.NotImplementedException();
	}

	public void SetStopped(bool stopped)
	{
		throw new System.NotImplementedException();
	}

	public bool IsStopped()
	{
		throw new System.NotImplementedException();
	}

	public bool IsSeated()
	{
		throw new System.NotImplementedException();
	}

	public void DisableMovingAbility()
	{
		throw new System.NotImplementedException();
	}

	public void EnableMovingAbility()
	{
		throw new System.NotImplementedException();
	}

	public void EndCrawl()
	{
		throw new System.NotImplementedException();
	}

	public void SetAnimation(string animName)
	{
		throw new System.NotImplementedException();
	}

	public void PlayGenericAction(float angle, List<string> icons)
	{
		throw new System.NotImplementedException();
	}

	public void PlayShootAnimation(float angle, List<string> icons)
	{
		throw new System.NotImplementedException();
	}

	public void HitByProjectile(float rotation)
	{
		throw new System.NotImplementedException();
	}

	public HiddenMode GetHiddenMode()
	{
		throw new System.NotImplementedException();
	}

	public void SetHiddenMode(HiddenMode mode)
	{
		throw new System.NotImplementedException();
	}

	public bool IsHiddenInBox()
	{
		throw new System.NotImplementedException();
	}

	public void SetFocusOnDonut()
	{
		throw new System.NotImplementedException();
	}

	public void SetSuspicious()
	{
		throw new System.NotImplementedException();
	}

	public void EndSuspicious()
	{
		throw new System.NotImplementedException();
	}

	public void SetSurprised()
	{
		throw new System.NotImplementedException();
	}
}
