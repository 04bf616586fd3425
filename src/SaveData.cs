/*
 * Holds the persistent game data: four player profiles with per-level progress flags and found
 * items, plus audio settings and key bindings. Both classes implement ISerializable. GetObjectData
 * writes each field under a name, and the (SerializationInfo, StreamingContext) constructor reads
 * it back under the same name, so the two lists of names must match. Profile maps a 1-based world
 * and level to a flat array index, and its percentage methods turn counts of set flags into
 * whole-number percentages.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using UnityEngine;

[System.Serializable]
public class Profile : ISerializable
{
	/// <summary>
	/// These are static fields, not constants. Array sizes are fixed when a Profile is constructed,
	/// and a deserialized profile keeps the array lengths that were saved.
	/// </summary>
	public static int LEVEL_COUNT = 20;
	public static int TOY_COUNT = 16;
	public static int SECRET_COUNT = 16;
	public static int LEVELS_PER_WORLD = 5;
	public static int WORLD_COUNT = 4;
	public static int ITEM_COUNT = 17;
	
	private bool m_Created;
	private bool[] m_LevelsFinished = new bool[ LEVEL_COUNT ];
	private bool[] m_ToysFound = new bool[ LEVEL_COUNT ];
	private bool[] m_SecretsFound = new bool[ LEVEL_COUNT ];
	/// <summary>
	/// An empty string marks a free slot, and item names fill slots from the front.
	/// </summary>
	private string[] m_ItemsUsed = new string[ ITEM_COUNT ];
	
	//-----------------------------------------------------
	public Profile()
	{
		for ( int i = 0; i < LEVEL_COUNT; i++ )
		{
			m_LevelsFinished[i] = false;
			m_ToysFound[i] = false;
			m_SecretsFound[i] = false;
		}

		for ( int i = 0; i < ITEM_COUNT; i++ )
		{
			m_ItemsUsed[i] = string.Empty;
		}
	}
	
	//-----------------------------------------------------
	public Profile(SerializationInfo info, StreamingContext ctxt)
	{
		// Field initializers run first, then these reads replace the arrays with the stored ones.
		// Every name must be present in the data, or GetValue throws.
		m_Created = (bool)info.GetValue( "m_Created", typeof(bool));
		m_LevelsFinished = (bool[]) info.GetValue("m_LevelsFinished", typeof(bool[]));
		m_ToysFound = (bool[]) info.GetValue("m_ToysFound", typeof(bool[]));
		m_SecretsFound = (bool[]) info.GetValue("m_SecretsFound", typeof(bool[]));
		m_ItemsUsed = (string[]) info.GetValue("m_ItemsUsed", typeof(string[]));
	}
	
	//-----------------------------------------------------
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue( "m_Created", m_Created );
		info.AddValue( "m_LevelsFinished", m_LevelsFinished );
		info.AddValue( "m_ToysFound", m_ToysFound );
		info.AddValue( "m_SecretsFound", m_SecretsFound );
		info.AddValue( "m_ItemsUsed", m_ItemsUsed );
	}
	
	//-----------------------------------------------------
	public void OnFinishedLevel( int world, int level )
	{
		// World and level are 1-based: world 2, level 3 gives (2-1)*5 + 3 - 1 = 7. Values outside
		// the mapped range throw IndexOutOfRangeException.
		int index = (world - 1) * LEVELS_PER_WORLD + level - 1;
		m_LevelsFinished[ index ] = true;
	}
	
	//-----------------------------------------------------
	public void OnToyFound( int world, int level )
	{
		int index = (world - 1) * LEVELS_PER_WORLD + level - 1;
		m_ToysFound[ index ] = true;
	}
	
	//-----------------------------------------------------
	public void OnSecretFound( int world, int level )
	{
		int index = (world - 1) * LEVELS_PER_WORLD + level - 1;
		m_SecretsFound[ index ] = true;
	}

	//-----------------------------------------------------
	public void OnFoundItem( string item )
	{
		// A duplicate name is ignored. A new name takes the first empty slot, and if every slot is
		// taken it is not recorded.
		bool alreadyFound = false;

		for ( int i = 0; i < ITEM_COUNT; i++ )
		{
			if ( m_ItemsUsed[i] == item )
			{
				alreadyFound = true;
				break;
			}
		}

		if ( alreadyFound == false )
		{
			for ( int i = 0; i < ITEM_COUNT; i++ )
			{
				if ( m_ItemsUsed[i] == string.Empty )
				{
					m_ItemsUsed[i] = item;
					break;
				}
			}
		}
	}

	//-----------------------------------------------------
	public void Create()
	{
		// Unlike the default constructor, this also sets m_Created, which IsCreated reports.
		for ( int i = 0; i < LEVEL_COUNT; i++ )
		{
			m_LevelsFinished[i] = false;
			m_ToysFound[i] = false;
			m_SecretsFound[i] = false;
		}

		for ( int i = 0; i < ITEM_COUNT; i++ )
		{
			m_ItemsUsed[i] = string.Empty;
		}

		m_Created = true;
	}
	
	//-----------------------------------------------------
	public bool IsCreated()
	{
		return m_Created;
	}
	
	//-----------------------------------------------------
	public bool IsBankOpened( int world, int level )
	{
		// Reads the same secret flag that OnSecretFound sets for that world and level.
		int index = (world - 1) * LEVELS_PER_WORLD + level - 1;
		return m_SecretsFound[ index ];
	}
	
	//-----------------------------------------------------
	public bool IsToyFound( int world, int level )
	{
		int index = (world - 1) * LEVELS_PER_WORLD + level - 1;
		return m_ToysFound[ index ];
	}

	//-----------------------------------------------------
	public bool IsItemUsed( string item )
	{
		for ( int i = 0; i < ITEM_COUNT; i++ )
		{
			if ( m_ItemsUsed[i] == item )
			{
				return true;
			}
		}
		
		return false;
	}
	
	//-----------------------------------------------------
	public bool IsLevelUnlocked( int world, int level )
	{
		// World 0, level 0 is always unlocked. Otherwise the flag at world*5 + level - 1 is read,
		// so world 0, level 2 reads entry 1, which OnFinishedLevel(1, 2) sets.
		if ( world == 0 && level == 0 )
		{
			return true;
		}
		else
		{
			return m_LevelsFinished[ world * LEVELS_PER_WORLD + level - 1 ];
		}
	}

	//-----------------------------------------------------
	public int GetLevelReached()
	{
		// Counts finished levels from index 0 up to the first unfinished one: flags true, true,
		// false, true give 2.
		int levelReached = 0;
		
		for ( int i = 0; i < LEVEL_COUNT; i++ )
		{
			if ( m_LevelsFinished[i] )
			{
				levelReached++;
			}
			else
			{
				break;
			}
		}
		
		return levelReached;
	}

	//-----------------------------------------------------
	public int GetPercentageFinished()
	{
		int levelCount = 0;
		int toyCount = 0;
		int secretCount = 0;
	
		for ( int i = 0; i < LEVEL_COUNT; i++ )
		{
			if ( m_LevelsFinished[i] )
			{
				levelCount++;
			}

			if ( m_ToysFound[i] )
			{
				toyCount++;
			}
			
			if ( m_SecretsFound[i] )
			{
				secretCount++;
			}
		}

		// Integer percentage over 20 + 16 + 16 = 52 possible points: 10 levels, 4 toys and 2
		// secrets give 1600/52 = 30.
		return ( ( levelCount + toyCount + secretCount ) * 100 ) / ( LEVEL_COUNT + TOY_COUNT + SECRET_COUNT ); 
	}


	//-----------------------------------------------------
	public int GetWorldPercentage( int world )
	{
		int levelCount = 0;
		int toyCount = 0;
		int secretCount = 0;
		
		// World 0 covers entries 0 to 4, and the divisor is 52/4 = 13 points: 5 levels, 2 toys and
		// 1 secret give 800/13 = 61.
		for ( int i = world * LEVELS_PER_WORLD; i < world * LEVELS_PER_WORLD + LEVELS_PER_WORLD; i++ )
		{
			if ( m_LevelsFinished[i] )
			{
				levelCount++;
			}
			
			if ( m_ToysFound[i] )
			{
				toyCount++;
			}
			
			if ( m_SecretsFound[i] )
			{
				secretCount++;
			}
		}
		
		return ( ( levelCount + toyCount + secretCount ) * 100 ) / ( ( LEVEL_COUNT + TOY_COUNT + SECRET_COUNT ) / WORLD_COUNT ); 
	}


	//-----------------------------------------------------
	public int GetToysPercentage()
	{
		int count = 0;
		
		for ( int i = 0; i < LEVEL_COUNT; i++ )
		{
			if ( m_ToysFound[i] )
			{
				count++;
			}
		}
		
		// Counts toy flags across all level entries and divides by TOY_COUNT: 4 toys give 400/16 =
		// 25.
		return count * 100 / TOY_COUNT; 
	}

	//-----------------------------------------------------
	public int GetItemsPercentage()
	{
		int count = 0;
		for ( int i = 0; i < ITEM_COUNT; i++ )
		{
			if ( m_ItemsUsed[i] != string.Empty )
			{
				count++;
			}
		}
		
		// 5 filled slots give 500/17 = 29.
		return count * 100 / ITEM_COUNT;
	}


	//-----------------------------------------------------
	public bool HasFoundAToy()
	{
		for ( int i = 0; i < LEVEL_COUNT; i++ )
		{
			if ( m_ToysFound[i] )
			{
				return true;
			}
		}

		return false;
	}

	//-----------------------------------------------------
	public bool HasFoundASecret()
	{
		for ( int i = 0; i < LEVEL_COUNT; i++ )
		{
			if ( m_SecretsFound[i] )
			{
				return true;
			}
		}
		
		return false;
	}
}

[System.Serializable]
public class SaveData : ISerializable
{
	
	/// <summary>
	/// The default constructor fills all four slots, so GetProfile and CreateProfile take indexes 0
	/// to 3.
	/// </summary>
	private Profile[] m_Profiles = new Profile[ 4 ];
	private float m_Volume = AudioManager.DEFAULT_VOLUME;
	private int m_MusicOn = AudioManager.DEFAULT_MUSIC_ON;
	private int m_FXOn = AudioManager.DEFAULT_FX_ON;
	
	/// <summary>
	/// Indexed by casting InputWrapper.KeyType to int, so each KeyType used here must have a value
	/// below 7.
	/// </summary>
	private KeyCode[] m_Keys = new KeyCode[ 7 ];
	
	//-----------------------------------------------------
	public SaveData()
	{
		for ( int i = 0; i < 4; i++ )
		{
			m_Profiles[i] = new Profile();
		}

		// French systems get a ZQSD movement layout and all others get WASD; the inventory
		// bindings are the same for both.
		if ( Application.systemLanguage == SystemLanguage.French )
		{
			m_Keys[(int)InputWrapper.KeyType.Up] = KeyCode.Z;
			m_Keys[(int)InputWrapper.KeyType.Down] = KeyCode.S;
			m_Keys[(int)InputWrapper.KeyType.Left] = KeyCode.Q;
			m_Keys[(int)InputWrapper.KeyType.Right] = KeyCode.D;
		}
		else
		{
			m_Keys[(int)InputWrapper.KeyType.Up] = KeyCode.W;
			m_Keys[(int)InputWrapper.KeyType.Down] = KeyCode.S;
			m_Keys[(int)InputWrapper.KeyType.Left] = KeyCode.A;
			m_Keys[(int)InputWrapper.KeyType.Right] = KeyCode.D;
		}

		m_Keys[(int)InputWrapper.KeyType.InventorySlot1] = KeyCode.Alpha1;
		m_Keys[(int)InputWrapper.KeyType.InventorySlot2] = KeyCode.Alpha2;
		m_Keys[(int)InputWrapper.KeyType.InventorySlot3] = KeyCode.Alpha3;
	}
	
	//-----------------------------------------------------
	public SaveData(SerializationInfo info, StreamingContext ctxt)
	{
		// The language-based key layout from the default constructor is not applied here; the
		// stored key array is used as it was saved.
		m_Profiles = (Profile[])info.GetValue( "m_Profiles", typeof(Profile[]));
		m_Volume = (float) info.GetValue("m_Volume", typeof(float));
		m_MusicOn = (int) info.GetValue("m_MusicOn", typeof(int));
		m_FXOn = (int) info.GetValue("m_FXOn", typeof(int));

		m_Keys = (KeyCode[]) info.GetValue("m_Keys", typeof(KeyCode[]));
	}
	
	//-----------------------------------------------------
	public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue( "m_Profiles", m_Profiles );
		info.AddValue( "m_Volume", m_Volume );
		info.AddValue( "m_MusicOn", m_MusicOn );
		info.AddValue( "m_FXOn", m_FXOn );

		info.AddValue( "m_Keys", m_Keys );
	}	

	//-----------------------------------------------------
	public Profile GetProfile( int index )
	{
		return m_Profiles[ index ];
	}


	//-----------------------------------------------------
	public void CreateProfile( int index )
	{
		// Resets that profile's flags and items and marks it created.
		m_Profiles[ index ].Create();
	}


	//-----------------------------------------------------
	public float GetVolume()
	{
		return m_Volume;
	}
	
	//-----------------------------------------------------
	public int GetMusicOn()
	{
		return m_MusicOn;
	}
	
	//-----------------------------------------------------
	public int GetFXOn()
	{
		return m_FXOn;
	}
	
	//-----------------------------------------------------
	public void SetMusicOn( int musicOn )
	{
		m_MusicOn = musicOn;
	}
	
	//-----------------------------------------------------
	public void SetFXOn( int fxOn )
	{
		m_FXOn = fxOn;
	}
	
	//-----------------------------------------------------
	public void SetVolume( float volume )
	{
		m_Volume = volume;
	}

	//-----------------------------------------------------
	public KeyCode GetKey( InputWrapper.KeyType key )
	{
		return m_Keys[ (int) key ];
	}

	//-----------------------------------------------------
	public void SetKey( InputWrapper.KeyType key, KeyCode code )
	{
		m_Keys[ (int) key ] = code;
	}

}
