/*
 * Collects per-level playtest data into 25 slots, five worlds by five levels, and writes it to a
 * text file under persistentDataPath. Initialize must run first to pick the file name and create
 * the slots. Loading a scene whose name contains "World" starts the level timer and subscribes to
 * game over notifications. OnFinishedLevel stores the time and flags, OnGameOver appends deaths,
 * and Flush rewrites the whole file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelInfo
{
	public class DeathInfo
	{
		public Vector3 position;
		public string PNJName;
	}

	public List<DeathInfo> m_DeathInfos = new List<DeathInfo>();
	public float		   m_Time = -1.0f;
	public bool			   m_ToyFound = false;
	public bool			   m_SecretFound = false;

	/// <summary>
	/// Builds one CRLF-ended line each for time, toy, secret and death count, then one line per
	/// death.
	/// </summary>
	public string			  OutputInfos()
	{
		string output = "   Temps : " + m_Time + "\r\n";
		output += "   Toy trouve : " + m_ToyFound + "\r\n";
		output += "   Secret trouve : " + m_SecretFound + "\r\n";
		output += "   Nombre de morts : " + m_DeathInfos.Count + "\r\n";
		for(int i = 0; i < m_DeathInfos.Count; i++)
		{
			output += "     position : " + m_DeathInfos[i].position + ", PNJ : " + m_DeathInfos[i].PNJName + "\r\n";
		}

		return output;
	}
}

public class PlaytestLogger : MonoBehaviour 
{
	private static PlaytestLogger s_Instance;
	private static float s_Version = 0.09f;
	private string			   m_LogFile;
	private GameObject		   m_Player;
	private float			   m_LevelTime = -1.0f;
	/// <summary>
	/// A slot index is (world-1)*5 + level-1, so world 2 level 3 maps to 7. Flush maps it back as
	/// 7/5+1 = 2 and 7%5+1 = 3.
	/// </summary>
	private LevelInfo[]		   m_LevelInfos = new LevelInfo[5*5];

	public static PlaytestLogger Logger 
	{
		get
		{
			return null;
		}
	}
	
	void Awake()
	{
	}

	void Update()
	{
		if(m_LevelTime >= 0)
		{
			m_LevelTime += Time.deltaTime;
		}
	}

	public void Initialize()
	{
		string prefix = Application.persistentDataPath;	

		const string filename = "PlaytestLogger.txt";
		m_LogFile = Path.Combine(prefix, filename);

		int fileNameIterations = 1;
		// Tries PlaytestLogger.txt, then PlaytestLogger1.txt, PlaytestLogger2.txt and so on, and
		// takes the first name that does not exist, so earlier logs are kept.
		while(File.Exists(m_LogFile))
		{
			m_LogFile = Path.Combine(prefix, "PlaytestLogger" + fileNameIterations + ".txt");
			fileNameIterations = fileNameIterations + 1;
		}

		for(int i = 0; i < 5*5; i++)
		{
			m_LevelInfos[i] = new LevelInfo();
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if(Application.loadedLevelName.Contains("World"))
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnGameOver");
			m_Player = GameObject.Find("Perso");

			m_LevelTime = 0.0f;
		}
	}

	public void OnFinishedLevel(int world, int level, bool toyFound, bool secretFound)
	{
		int index = (world-1)*5 + level-1;
		
		m_LevelInfos[index].m_Time = m_LevelTime;
		m_LevelInfos[index].m_ToyFound = toyFound;
		m_LevelInfos[index].m_SecretFound = secretFound;
		
		m_LevelTime = -1.0f;
	}

	public void Flush()
	{
		StreamWriter writer = File.CreateText(m_LogFile);
		writer.WriteLine("Version : " + s_Version);

		for(int i = 0; i < 5*5; i++)
		{
			// Levels never finished keep a time of -1 and are skipped, including any deaths
			// recorded in them.
			if(m_LevelInfos[i].m_Time != -1.0f)
			{
				writer.WriteLine("Monde " + ((i / 5) + 1) + " Level " + ((i % 5) + 1));
				writer.WriteLine(m_LevelInfos[i].OutputInfos());
			}
		}

		writer.Close();
	}

	void OnGameOver(NotificationCenter.Notification notif)
	{
		GameManager gameManager = (GameManager) FindObjectOfType(typeof(GameManager));
		int index = (gameManager.GetCurrentWorld()-1)*5 + gameManager.GetCurrentLevel()-1;

		LevelInfo.DeathInfo deathInfo = new LevelInfo.DeathInfo();
		deathInfo.position = m_Player.transform.position;
		// The dying record is named after the notification's sender, which is the object whose
		// VisionCone posted OnGameOver.
		deathInfo.PNJName = notif.sender.name;

		m_LevelInfos[index].m_DeathInfos.Add(deathInfo);
	}
}
