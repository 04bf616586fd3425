/*
 * Helper class that uses the blade of the inventory ("Inv_Blade").
 */
public class BladeLauncher
{
	public BladeLauncher() {}

	public void Activate(bool activation)
	{
		throw new System.NotImplementedException();
	}

	public bool IsActivated()
	{
		throw new System.NotImplementedException();
	}

	public bool IsEnable()
	{
		throw new System.NotImplementedException();
	}

	public string GetBladeIcon()
	{
		throw new System.NotImplementedException();
	}

	public void Fire()
	{
		throw new System.NotImplementedException();
	}
}
