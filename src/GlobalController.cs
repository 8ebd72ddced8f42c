using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Holds the game data and the player's profile. The profile is saved with BinaryFormatter, through
/// PlayerConf's own ISerializable code, to a file under Application.persistentDataPath.
/// </summary>
public class GlobalController : Singleton<GlobalController>
{
    public int StartCredits = 100;

    public DataContainer DataContainer;
    public PlayerConf PlayerConf;

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "PlayerConf.dat"); }
    }

    void Awake()
    {
        DataContainer = JsonUtility.FromJson<DataContainer>(Resources.Load<TextAsset>("Data").text);

        if (File.Exists(SavePath))
        {
            using (var stream = File.OpenRead(SavePath))
            {
                PlayerConf = (PlayerConf)new BinaryFormatter().Deserialize(stream);
            }
        }
        else
        {
            PlayerConf = new PlayerConf(StartCredits);
        }

        PlayerConf.InitRanksTable();
    }

    public void SaveState()
    {
        using (var stream = File.Create(SavePath))
        {
            new BinaryFormatter().Serialize(stream, PlayerConf);
        }
    }

    public MissionModel GetMissionModel(int id)
    {
        return DataContainer.MissionModels.Find(m => m.Id == id);
    }
}
