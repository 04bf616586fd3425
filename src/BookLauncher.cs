/*
 * Helper class that uses the book of the inventory ("Inv_Book").
 */
public class BookLauncher
{
	public BookLauncher() {}

	public void Activate(bool activation)
	{
		throw new System.NotImplementedException();
	}

	public bool IsActivated()
	{
		throw new System.NotImplementedException();
	}

	public void Enable(bool enable)
	{
		throw new System.NotImplementedException();
	}

	public bool IsEnable()
	{
		throw new System.NotImplementedException();
	}

	public string GetBookIcon()
	{
		throw new System.NotImplementedException();
	}

	public void Fire()
	{
		throw new System.NotImplementedException();
	}
}
