/*
 * Owns the single GameData record and its change events. It loads the record from an XML file in
 * the platform data folder during Awake and writes it back on Save.
 */
using System;
using UnityEngine;


public class GameDataManager : MonoBehaviour
{
    private static GameDataManager _instance;

    public static GameDataManager Instance { get { return _instance; } }

    public GameData gameData;
    public FreeEventListener event_box_count = new FreeEventListener();
    public FreeEventListener event_gold_count = new FreeEventListener();
    public FreeEventListener event_diamond_count = new FreeEventListener();
    public FreeEventListener event_tickets_count = new FreeEventListener();
    public FreeEventListener event_money_state = new FreeEventListener();
    private string dataFileName = "PlaneData8.dat";

    private XmlSaver xmlSaver = new XmlSaver();

    public void Awake()
    {
        _instance = this;

        // A default record is built first, which needs the _instance set just above for its setter
        // events, and is stamped with the device id before Load may replace it.
        gameData = new GameData();
        gameData.key = SystemInfo.deviceUniqueIdentifier;
        Load();

        // Makes sure there is at least one weapon entry: type 2 with a one-slot attribute array
        // holding 0; with a single candidate the random index is always 0.
        if (gameData.FUWUQI_POOL == null || gameData.FUWUQI_POOL.Count <= 0)
        {
            int[] firstTypeList = new int[] { 2 };

            gameData.FUWUQI_POOL = new System.Collections.Generic.List<FuWuQiProperty>() { new FuWuQiProperty(firstTypeList[UnityEngine.Random.Range(0, firstTypeList.Length - 1)],  new int[1]) };
        }
    }

    public void Save( )
    {
        string filePath = GetDataPath() + "/" + dataFileName;
        string gameDataStr = xmlSaver.SerializeObject(gameData, typeof(GameData));
        xmlSaver.CreateXML(filePath, gameDataStr);
    }

    public void Load()
    {
        string filePath = GetDataPath() + "/" + dataFileName;
        if (xmlSaver.hasFile(filePath))
        {
            string gameDataStr = xmlSaver.LoadXML(filePath);
            GameData loadedData = xmlSaver.DeserializeObject(gameDataStr, typeof(GameData)) as GameData;
            if (loadedData.key == gameData.key)
            {
                gameData = loadedData;
            }
            else
            {
                gameData = loadedData;
            }
        }
        else if (gameData != null)
        {
            // With no file present, the defaults are written at once, so the file exists from the
            // first launch.
            Save();
        }
    }

    private static string GetDataPath()
    {
        // iOS and Android use the persistent data folder; every other platform falls through to
        // the data folder.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.persistentDataPath;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            return Application.persistentDataPath;
        }
        return Application.dataPath;
    }
}
