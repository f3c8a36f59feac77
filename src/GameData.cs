/*
 * Holds the game's persisted state as static properties over PlayerPrefs keys, plus colour helpers
 * and the save, load and clear routines for a board in progress. The board routines read from and
 * write to GameControl2.Instance. When the isUpdate flag is 1, the board is stored as one JSON
 * GameInfo string under the GameInfo key; otherwise it is stored as three '|'-separated text files
 * under persistentDataPath. The first LoadGameProgress call sets that flag, so a file save is read
 * once and later calls use JSON while the flag stays 1. Some getters have side effects: StartTime
 * and CurrentCount reset daily counters, and IsTestUser assigns a random group on first read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    /// <summary>
    /// Legacy save files: the first holds the run summary, one value per line; the second holds one
    /// line per box and the third one line per enabled prop.
    /// </summary>
    static string GameProgressPath = Application.persistentDataPath + "/GameProgress";
    static string GameProgressPath_Box = Application.persistentDataPath + "/GameProgressBox";
    static string GameProgressPath_Prop = Application.persistentDataPath + "/GameProgressProp";
    public static bool NoAds
    {
        get
        {
            // Any positive stored value reads as true, and a missing key reads as 0, so false.
            if (PlayerPrefs.GetInt("NoAds") > 0)
            {
                return true;
            }
            return false;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("NoAds", 1);
            }
            else
            {
                PlayerPrefs.SetInt("NoAds", 0);
            }
        }
    }

    public static int VideoAvailable
    {
        get
        {
            // Defaults to 1 when the key has never been written.
            return PlayerPrefs.GetInt("VideoAvailable", 1);
        }
        set
        {
            PlayerPrefs.SetInt("VideoAvailable", value);
        }
    }

    public static int RemainHour
    {
        get
        {
            return PlayerPrefs.GetInt("RemainHour");
        }
        set
        {
            PlayerPrefs.SetInt("RemainHour", value);
        }
    }

    public static int RemainMinute
    {
        get
        {
            return PlayerPrefs.GetInt("RemainMinute");
        }
        set
        {
            PlayerPrefs.SetInt("RemainMinute", value);
        }
    }

    public static string LastDate
    {
        get
        {
            return PlayerPrefs.GetString("LastDate", "0");
        }
        set
        {
            PlayerPrefs.SetString("LastDate", value);
        }
    }

    public static int GameCount
    {
        get
        {
            return PlayerPrefs.GetInt("GameCount");
        }
        set
        {
            PlayerPrefs.SetInt("GameCount", value);
        }
    }

    public static int CurrentScore
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentScore");
        }
        set
        {
            PlayerPrefs.SetInt("CurrentScore", value);
        }
    }

    public static int MaxScore
    {
        get
        {
            return PlayerPrefs.GetInt("MaxScore");
        }
        set
        {
            PlayerPrefs.SetInt("MaxScore", value);
        }
    }

    public static int BBTMaxRound
    {
        get
        {
            return PlayerPrefs.GetInt("BBTMaxRound");
        }
        set
        {
            PlayerPrefs.SetInt("BBTMaxRound", value);
        }
    }

    public static int BBTMaxScore
    {
        get
        {
            return PlayerPrefs.GetInt("BBTMaxScore");
        }
        set
        {
            PlayerPrefs.SetInt("BBTMaxScore", value);
        }
    }
    public static int BBTMaxCombo
    {
        get
        {
            return PlayerPrefs.GetInt("BBTMaxCombo");
        }
        set
        {
            PlayerPrefs.SetInt("BBTMaxCombo", value);
        }
    }
    public static int Coin
    {
        get
        {
            return PlayerPrefs.GetInt("Coin");
        }
        set
        {
            PlayerPrefs.SetInt("Coin", value);
        }
    }

    public static int Diamond
    {
        get
        {
            return PlayerPrefs.GetInt("Diamond");
        }
        set
        {
            PlayerPrefs.SetInt("Diamond", value);
        }
    }

    public static int UseCoin
    {
        get
        {
            return PlayerPrefs.GetInt("UseCoin");
        }
        set
        {
            PlayerPrefs.SetInt("UseCoin", value);
        }
    }

    public static int ReviveCount
    {
        get
        {
            return PlayerPrefs.GetInt("ReviveCount");
        }
        set
        {
            PlayerPrefs.SetInt("ReviveCount", value);
        }
    }

    public static int SpendCoins
    {
        get
        {
            return PlayerPrefs.GetInt("SpendCoins");
        }
        set
        {
            PlayerPrefs.SetInt("SpendCoins", value);
        }
    }

    public static int GainCoins
    {
        get
        {
            return PlayerPrefs.GetInt("GainCoins");
        }
        set
        {
            PlayerPrefs.SetInt("GainCoins", value);
        }
    }

    public static int KillTriangles
    {
        get
        {
            return PlayerPrefs.GetInt("KillTriangles");
        }
        set
        {
            PlayerPrefs.SetInt("KillTriangles", value);
        }
    }

    public static int ShareCount
    {
        get
        {
            return PlayerPrefs.GetInt("ShareCount");
        }
        set
        {
            PlayerPrefs.SetInt("ShareCount", value);
        }
    }

    public static float PurchaseAmount
    {
        get
        {
            return PlayerPrefs.GetFloat("PurchaseAmount");
        }
        set
        {
            PlayerPrefs.SetFloat("PurchaseAmount", value);
        }
    }

    /// <summary>
    /// Expects "#RRGGBB": the first character is skipped and three two-digit hex pairs are each
    /// divided by 255, with alpha left at 1, e.g. "#FF8000" gives (1, 0.502, 0). A shorter string
    /// makes Substring throw, and non-hex digits make int.Parse throw.
    /// </summary>
    public static Color H2C(string h)
    {
        return new Color((float)int.Parse(h.Substring(1, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f, (float)int.Parse(h.Substring(3, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f, (float)int.Parse(h.Substring(5, 2), System.Globalization.NumberStyles.HexNumber) / 255.0f);
    }

    /// <summary>
    /// Reverses H2C without alpha: each channel times 255 is rounded by Convert.ToByte, e.g. 0.5
    /// gives 127.5, which rounds to 128 and is written as "80". A channel far enough outside 0 to 1
    /// overflows the byte and throws.
    /// </summary>
    public static string C2H(Color c)
    {
        return string.Format("#{0:X2}{1:X2}{2:X2}", Convert.ToByte(c.r * 255), Convert.ToByte(c.g * 255), Convert.ToByte(c.b * 255));
    }

    public static Color GradientColor(float evaluate)
    {
        return GradientColor(evaluate, 0.0f, 1.0f);
    }

    /// <summary>
    /// Walks a hue wheel. Only the fractional part of evaluate counts, and negatives wrap, so -0.25
    /// becomes 0.75. The result is scaled into six segments; in each, one channel holds max, one
    /// holds min and the third ramps linearly between them. Example with defaults: 0.25 scales to
    /// 1.5, the second segment, giving red 0.5, green 1, blue 0.
    /// </summary>
    public static Color GradientColor(float evaluate, float min, float max)
    {
        // Keeps 0 <= min <= max <= 1, so every channel computed below stays inside that range.
        min = Mathf.Clamp01(min);
        max = Mathf.Clamp(max, min, 1);
        evaluate -= (int)evaluate;
        if (evaluate < 0)
        {
            evaluate = 1 + evaluate;
        }
        evaluate = Mathf.Clamp01(evaluate);
        evaluate *= 6.0f;
        if (evaluate < 1.0f)
        {
            return new Color(max, min + evaluate * (max - min), min);
        }
        else if (evaluate < 2.0f)
        {
            return new Color(min + (2.0f - evaluate) * (max - min), max, min);
        }
        else if (evaluate < 3.0f)
        {
            return new Color(min, max, min + (evaluate - 2.0f) * (max - min));
        }
        else if (evaluate < 4.0f)
        {
            return new Color(min, min + (4.0f - evaluate) * (max - min), max);
        }
        else if (evaluate < 5.0f)
        {
            return new Color(min + (evaluate - 4.0f) * (max - min), min, max);
        }
        else if (evaluate < 6.0f)
        {
            return new Color(max, min, min + (6.0f - evaluate) * (max - min));
        }
        // A wrapped value of exactly 1 scales to 6 and matches no segment, so it yields white.
        return Color.white;
    }

    /// <summary>
    /// Bitmask read bit by bit by OwnedThemeCount; the default 1 sets only bit 0.
    /// </summary>
    public static int ThemeList
    {
        get
        {
            return PlayerPrefs.GetInt("ThemeList", 1);
        }
        set
        {
            PlayerPrefs.SetInt("ThemeList", value);
        }
    }

    public static int SelectTheme
    {
        get
        {
            return PlayerPrefs.GetInt("SelectTheme", 0);
        }
        set
        {
            PlayerPrefs.SetInt("SelectTheme", value);
        }
    }

    /// <summary>
    /// Counts set bits among the low 18 bits of ThemeList, ignoring higher bits; e.g. 11 (binary
    /// 1011) gives 3.
    /// </summary>
    public static int OwnedThemeCount
    {
        get
        {
            int cnt = 0;
            for (int i = 0; i < 18; i++)
            {
                if ((GameData.ThemeList & (1 << i)) > 0)
                {
                    ++cnt;
                }
            }
            return cnt;
        }
    }

    public static DateTime DailyRewardDate
    {
        get
        {
            // Values round-trip through DateTime.ToString and Convert.ToDateTime, both using the
            // current culture; the default string is parsed only when nothing has been stored.
            return Convert.ToDateTime(PlayerPrefs.GetString("DailyRewardDate", "001/1/1 00:00:00"));
        }
        set
        {
            PlayerPrefs.SetString("DailyRewardDate", value.ToString());
        }
    }

    /// <summary>
    /// A positive amount is added to Coin and GainCoins. A zero or negative amount is applied only
    /// if the balance covers it: with Coin 50, an amount of -80 changes nothing. COIN_CHANGE is
    /// dispatched in every case with the resulting balance.
    /// </summary>
    public static void ChangeCoin(int amount)
    {
        if (amount > 0)
        {
            GameData.Coin += amount;
            GameData.GainCoins += amount;
        }
        else
        {
            amount = -amount;
            if (GameData.Coin >= amount)
            {
                GameData.Coin -= amount;
                GameData.SpendCoins += amount;
            }
        }
        EventCenter.Dispatch("COIN_CHANGE", GameData.Coin);
    }

    /// <summary>
    /// No floor and no event here, unlike ChangeCoin, so a negative amount can take Diamond below
    /// zero.
    /// </summary>
    public static void ChangeDiamond(int amount)
    {
        GameData.Diamond += amount;
    }

    /// <summary>
    /// Snapshots the live board into a GameInfo object and stores it as JSON under the GameInfo
    /// key. Unlike the file format, it stores every prop, whether enabled or not, and it does not
    /// store the revived flag.
    /// </summary>
    public static void SaveGame(){
        GameInfo gameInfo = new GameInfo();
        List<_Box> boxList = new List<_Box>();
        List<_Prop> propList = new List<_Prop>();
        gameInfo.PassRow = GameControl2.Instance.passRow;
        gameInfo.ShotPosX = GameControl2.Instance.shotPosition.x;
        gameInfo.ShotPosY = GameControl2.Instance.shotPosition.y;
        gameInfo.BallsCount = GameControl2.Instance.balls.Count;
        gameInfo.Score = GameControl2.Instance.Score;

        foreach (var box in GameControl2.Instance.boxes)
        {
            _Box b = new _Box();
            b.X = box.X;
            b.Y = box.Y;
            b.MaxHP = box.maxHP;
            b.HP = box.hp;
            // Unity appends "(Clone)" to instantiated objects; stripping it stores the base name
            // that LoadGame passes back to AddBox.
            b.Name = box.gameObject.name.Replace("(Clone)", string.Empty);
            b.Color = GameData.C2H(box.color);
            boxList.Add(b);
        }
        gameInfo.BoxsList = boxList;
        foreach (var prop in GameControl2.Instance.props)
        {
            _Prop b = new _Prop();
            b.X = prop.X;
            b.Y = prop.Y;
            b.Type = (int)prop.propType;
            propList.Add(b);
        }
        gameInfo.PropsList = propList;
        // The list is serialized on the next line, so the JSON holds the ids present at this
        // moment.
        gameInfo.PropIdList = PropCtrl.idList;
        PlayerPrefs.SetString("GameInfo", Newtonsoft.Json.JsonConvert.SerializeObject(gameInfo));
    }

    /// <summary>
    /// With isUpdate set to 1, this defers to SaveGame. Otherwise it writes the three legacy files
    /// in the line order that LoadGameProgress reads back.
    /// </summary>
    public static void SaveGameProgress()
    {
        if (PlayerPrefs.GetInt("isUpdate") == 1)
        {
            SaveGame();
            return;
        }

        // CreateText truncates an existing file, so each save replaces the previous one.
        System.IO.StreamWriter sw = System.IO.File.CreateText(GameProgressPath);
        sw.WriteLine(GameControl2.Instance.passRow);
        // Only the x part of this line is read back; the load recomputes y from the layout height.
        sw.WriteLine(GameControl2.Instance.shotPosition.x + "|" + GameControl2.Instance.shotPosition.y);
        sw.WriteLine(GameControl2.Instance.balls.Count);
        sw.WriteLine(GameControl2.Instance.revived);
        sw.WriteLine(GameControl2.Instance.Score);
        sw.Close();

        sw = System.IO.File.CreateText(GameProgressPath_Box);
        foreach (var box in GameControl2.Instance.boxes)
        {
            // Row comes before column, the order LoadGameProgress parses:
            // Y|X|maxHP|hp|name|#RRGGBB.
            sw.WriteLine(box.Y + "|" + box.X + "|" + box.maxHP + "|" + box.hp + "|" + box.gameObject.name.Replace("(Clone)", string.Empty) + "|" + GameData.C2H(box.color));
        }
        sw.Close();

        sw = System.IO.File.CreateText(GameProgressPath_Prop);
        foreach (var prop in GameControl2.Instance.props)
        {
            if (prop.enabled)
                sw.WriteLine(prop.Y + "|" + prop.X + "|" + (int)prop.propType);
        }
        sw.Close();
    }

    /// <summary>
    /// Rebuilds the board from the JSON GameInfo. If deserialization gives null, nothing is
    /// restored, but SaveGame still runs at the end.
    /// </summary>
    public static void LoadGame()
    {
        GameInfo gameInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<GameInfo>(PlayerPrefs.GetString("GameInfo"));
        if (gameInfo != null)
        {
            // The saved y is not used; y is recomputed from the layout height. For a height of
            // 1920 that gives -(960 - 243) + 0.1 = -716.9.
            GameControl2.Instance.shotPosition = new Vector2(gameInfo.ShotPosX, -(GameControl2.Instance.gameObject.GetComponent<RectTransform>().rect.height / 2 - 243.0f) + 0.1f);
            for (int ballCount = 0; ballCount < gameInfo.BallsCount; ballCount++)
            {
                GameControl2.Instance.AddBall(GameControl2.Instance.shotPosition);
            }

            for (int i = 0; i < gameInfo.BoxsList.Count; i++){
                _Box box = gameInfo.BoxsList[i];
                // AddBox takes only the column, so passRow is set to each box's saved row before
                // the call; the final value is restored after all loops.
                GameControl2.Instance.passRow = box.Y;
                Box2 box2 = GameControl2.Instance.AddBox(box.X, box.MaxHP, false, box.Name, false, box.Color);
                box2.hp = box.HP;
                box2.RefreshUI();
            }
            // A stored value of 1 applies once: it is moved to 2, and every saved prop is
            // recreated as Ball whatever its saved type.
            if (GameVersionLoadGame == 1)
            {
                GameVersionLoadGame = 2;
                for (int i = 0; i < gameInfo.PropsList.Count; i++)
                {
                    _Prop prop = gameInfo.PropsList[i];
                    GameControl2.Instance.passRow = prop.Y;
                    GameControl2.Instance.AddProp(prop.X, Prop.PropType.Ball);
                }
            }
            else
            {
                for (int i = 0; i < gameInfo.PropsList.Count; i++)
                {
                    _Prop prop = gameInfo.PropsList[i];
                    GameControl2.Instance.passRow = prop.Y;
                    // Props of type Ball1 are never recreated from a save.
                    if (prop.Type != (int)Prop.PropType.Ball1)
                        GameControl2.Instance.AddProp(prop.X, (Prop.PropType)prop.Type);
                }
            }
            // The only path that restores saved prop ids; those not counted as test users get
            // none. Game number 3 appends ids without checking expiry. A save with no id list
            // restores none.
            if(IsTestUser)
            {
                if(GameNumber == 3)
                {
                    foreach (var propId in gameInfo.PropIdList ?? new List<int>())
                    {
                        PropCtrl.idList.Add(propId);
                    }
                }
                else
                {
                    // Outside game number 3, saved ids replace the current list. An id whose
                    // matching entry CanUse is kept, and one whose matching entry cannot be used
                    // is collected as expired for the toast below.
                    List<int> expiredPropId = new List<int>();
                    if (gameInfo.PropIdList != null)
                    {
                        PropCtrl.idList.Clear();
                        foreach(var propId in gameInfo.PropIdList)
                        {
                            // An id with no matching entry in propInfoList is dropped without a
                            // toast, and an id matching several entries is handled once per match.
                            for (int i = 0; i < SkillBallCtrl.Instance.propInfoList.Count; i++)
                            {
                                if (SkillBallCtrl.Instance.propInfoList[i].Id == propId)
                                {
                                    if (SkillBallCtrl.Instance.propInfoList[i].CanUse)
                                    {
                                        PropCtrl.idList.Add(propId);
                                    }
                                    else
                                        expiredPropId.Add(propId);
                                }
                            }
                        }
                        // A non-null name from CheckExpired selects the combined ball-and-prop
                        // toast whenever props also expired. One expired prop alone gets a toast
                        // naming its id, and several get the plural toast.
                        string expiredName = BallManager.CheckExpired();
                        
                        if (expiredPropId.Count == 1)
                        {
                            if (expiredName == null)
                                ExpredToast.PropExpred(expiredPropId[0]);
                            else
                                ExpredToast.BallAndPropExpred(expiredName);
                        }
                        else if (expiredPropId.Count > 1)
                        {
                            if (expiredName == null)
                                ExpredToast.PropsExpred();
                            else
                                ExpredToast.BallAndPropExpred(expiredName);
                        }
                        else if (expiredPropId.Count == 0 && expiredName != null)
                            ExpredToast.BallExpred(expiredName);
                    }
                    else
                    {
                        foreach (var propId in gameInfo.PropIdList ?? new List<int>())
                        {
                            PropCtrl.idList.Add(propId);
                        }
                    }

                }

            }
            // Restored last because the box and prop loops above overwrite passRow with each
            // item's row.
            GameControl2.Instance.passRow = gameInfo.PassRow;
            GameControl2.Instance.Score = gameInfo.Score;
        }

        // Runs even when nothing was loaded, so the GameInfo key always ends up holding the
        // current board.
        SaveGame();
    }

    /// <summary>
    /// Reads a legacy file save once. The flag is set before reading, so even a failed or partial
    /// read leaves later loads and saves on the JSON path. Prop ids are not restored here, and the
    /// files are left in place.
    /// </summary>
    public static void LoadGameProgress(){
        if (PlayerPrefs.GetInt("isUpdate") == 1)
        {
            LoadGame();
            return;
        }
        PlayerPrefs.SetInt("isUpdate", 1);
        Debug.Log(GameProgressPath);
        int passRow = 0;
        int score = 0;
        if (System.IO.File.Exists(GameProgressPath))
        {
            System.IO.StreamReader sr = System.IO.File.OpenText(GameProgressPath);
            // TryParse leaves passRow at 0 when the line is missing or invalid, while the shot and
            // ball-count lines below use Parse and throw instead.
            int.TryParse(sr.ReadLine(), out passRow);

            string[] shots = sr.ReadLine().Split('|');
            GameControl2.Instance.shotPosition = new Vector2(float.Parse(shots[0]),
                -(GameControl2.Instance.gameObject.GetComponent<RectTransform>().rect.height / 2 - 243.0f) + 0.1f);

            for (int ballCount = int.Parse(sr.ReadLine()); ballCount > 0; ballCount--)
            {
                GameControl2.Instance.AddBall(GameControl2.Instance.shotPosition);
            }
            // bool.TryParse writes false into revived on failure.
            bool.TryParse(sr.ReadLine(), out GameControl2.Instance.revived);
            int.TryParse(sr.ReadLine(), out score);
            sr.Close();
        }
        if (System.IO.File.Exists(GameProgressPath_Box))
        {
            System.IO.StreamReader sr = System.IO.File.OpenText(GameProgressPath_Box);
            // Trim drops the final newline, so no trailing empty element appears; blank lines
            // inside are skipped below.
            string[] boxInfos = sr.ReadToEnd().Trim().Split('\n');
            for (int i = 0; i < boxInfos.Length; i++)
            {
                if (string.IsNullOrEmpty(boxInfos[i]))
                    continue;
                string[] boxInfo = boxInfos[i].Split('|');
                GameControl2.Instance.passRow = int.Parse(boxInfo[0]);
                Box2 box2 = GameControl2.Instance.AddBox(int.Parse(boxInfo[1]), int.Parse(boxInfo[2]), false, boxInfo[4].TrimEnd('\r'), false, boxInfo[5]);
                box2.hp = int.Parse(boxInfo[3]);
                box2.RefreshUI();
            }
            sr.Close();
        }
        if (System.IO.File.Exists(GameProgressPath_Prop))
        {
            System.IO.StreamReader sr = System.IO.File.OpenText(GameProgressPath_Prop);
            string[] propInfos = sr.ReadToEnd().Trim().Split('\n');
            for (int i = 0; i < propInfos.Length; i++)
            {
                if (string.IsNullOrEmpty(propInfos[i]))
                    continue;
                string[] propInfo = propInfos[i].Split('|');
                // Fields are row|column|type, with the type cast straight to Prop.PropType.
                GameControl2.Instance.passRow = int.Parse(propInfo[0]);
                GameControl2.Instance.AddProp(int.Parse(propInfo[1]), (Prop.PropType)int.Parse(propInfo[2]));
            }
            sr.Close();
        }
        GameControl2.Instance.passRow = passRow;
        GameControl2.Instance.Score = score;
    }

    public static void ClearGameProgress()
    {
        // An unclaimed gift goes with the game that earned it.
        UnclaimedCoin = false;
        // A JSON save is deleted alone; without one, the legacy files are deleted.
        if(!string.IsNullOrEmpty(PlayerPrefs.GetString("GameInfo")))
        {
            PlayerPrefs.DeleteKey("GameInfo");
            return;
        }
        Debug.Log(GameProgressPath);
        // Each file is checked separately, so a partial set of legacy files is still removed.
        if (System.IO.File.Exists(GameProgressPath))
        {
            System.IO.File.Delete(GameProgressPath);
        }
        if (System.IO.File.Exists(GameProgressPath_Box))
        {
            System.IO.File.Delete(GameProgressPath_Box);
        }
        if (System.IO.File.Exists(GameProgressPath_Prop))
        {
            System.IO.File.Delete(GameProgressPath_Prop);
        }
    }

    public static string StrategyCfg
    {
        get
        {
            return PlayerPrefs.GetString("strategyCfg");
        }
        set
        {
            PlayerPrefs.SetString("strategyCfg",value);
        }
    }

    /// <summary>
    /// Stored as a string because PlayerPrefs has no long type; the default "0" never equals a real
    /// day value.
    /// </summary>
    public static long Today
    {
        get
        {
            return long.Parse(PlayerPrefs.GetString("Today", "0"));
        }
        set
        {
            PlayerPrefs.SetString("Today", value + "");
        }
    }

    /// <summary>
    /// Reading this on a new day first zeroes StartTime and CurrentCount and stores the new day, so
    /// the value returned is 0.
    /// </summary>
    public static long StartTime
    {
        get
        {
            if (TimeUtils.GetDay() != Today)
            {
                InitAdInfo();
            }
            return long.Parse(PlayerPrefs.GetString("StartTime", "0"));
        }
        set
        {
            PlayerPrefs.SetString("StartTime", value + "");
        }
    } 

    /// <summary>
    /// Shares the daily reset with StartTime: the first read on a new day returns 0.
    /// </summary>
    public static int CurrentCount
    {
        get
        {
            if (TimeUtils.GetDay() != Today)
            {
                InitAdInfo();
            }
            return PlayerPrefs.GetInt("CurrentCount");
        }
        set
        {
            PlayerPrefs.SetInt("CurrentCount", value);
        }
    }

    public static long PurchaseTime
    {
        get
        {
            return long.Parse(PlayerPrefs.GetString("PurchaseTime", "0"));
        }
        set
        {
            PlayerPrefs.SetString("PurchaseTime", value + "");
        }
    }

    /// <summary>
    /// Writes only through setters, which never read Today, so the reset cannot recurse into the
    /// getters' day check.
    /// </summary>
    private static void InitAdInfo()
    {
        GameData.StartTime = 0;
        GameData.CurrentCount = 0;
        GameData.Today = TimeUtils.GetDay();
    }

    public static bool UnclaimedCoin
    {
        get
        {
            // Stored as "True" or "False" from bool.ToString; bool.Parse ignores case, so the
            // "false" default also parses.
            return bool.Parse(PlayerPrefs.GetString("UnclaimedCoin","false"));
        }
        set
        {
            PlayerPrefs.SetString("UnclaimedCoin", value + "");
        }
    } 

    public static float GameTime
    {
        get
        {
            return PlayerPrefs.GetFloat("GameTime",0);
        }
        set
        {
            PlayerPrefs.SetFloat("GameTime", value);
        }
    }

    public static int GameNumber
    {
        get
        {
            return PlayerPrefs.GetInt("GameNumber");
        }
        set
        {
            PlayerPrefs.SetInt("GameNumber", value);
        }
    }

    public static int lastThemeIndex
    {
        get
        {
            return PlayerPrefs.GetInt("lastThemeIndex");
        }
        set
        {
            PlayerPrefs.SetInt("lastThemeIndex", value);
        }
    }

    public static int OldBallId
    {
        get
        {
            return PlayerPrefs.GetInt("OldBallId");
        }
        set
        {
            PlayerPrefs.SetInt("OldBallId", value);
        }
    }

    public static int GuideId
    {
        get
        {
            return PlayerPrefs.GetInt("GuideId");
        }
        set
        {
            PlayerPrefs.SetInt("GuideId", value);
        }
    }

    public static int GuidePropId
    {
        get
        {
            return PlayerPrefs.GetInt("GuidePropId");
        }
        set
        {
            PlayerPrefs.SetInt("GuidePropId", value);
        }
    }

    public static string BallInfo
    {
        get
        {
            return PlayerPrefs.GetString("BallInfo", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("BallInfo", value);
        }
    }

    public static string PropInfo
    {
        get
        {
            return PlayerPrefs.GetString("PropInfo", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("PropInfo", value);
        }
    }
    public static int PropIsShow
    {
        get
        {
            return PlayerPrefs.GetInt("PropIsShow");
        }
        set
        {
            PlayerPrefs.SetInt("PropIsShow", value);
        }
    }

    public static int BuyProp
    {
        get
        {
            return PlayerPrefs.GetInt("BuyProp");
        }
        set
        {
            PlayerPrefs.SetInt("BuyProp", value);
        }
    }

    public static int BuySkill
    {
        get
        {
            return PlayerPrefs.GetInt("BuySkill");
        }
        set
        {
            PlayerPrefs.SetInt("BuySkill", value);
        }
    }
    public static int GoToShop
    {
        get
        {
            return PlayerPrefs.GetInt("GoToShop");
        }
        set
        {
            PlayerPrefs.SetInt("GoToShop", value);
        }
    }

    public static int GameVersion
    {
        get
        {
            return PlayerPrefs.GetInt("GameVersion");
        }
        set
        {
            PlayerPrefs.SetInt("GameVersion", value);
        }
    }
    /// <summary>
    /// Read by LoadGame: a value of 1 makes the next JSON load recreate every prop as Ball and then
    /// sets this to 2.
    /// </summary>
    public static int GameVersionLoadGame
    {
        get
        {
            return PlayerPrefs.GetInt("GameVersionLoadGame");
        }
        set
        {
            PlayerPrefs.SetInt("GameVersionLoadGame", value);
        }
    }

    public static string avatarUrl
    {
        get
        {
            return PlayerPrefs.GetString("AvatarUrl");
        }
        set
        {
            PlayerPrefs.SetString("AvatarUrl", value);
        }
    }
    public static string dispalyName
    {
        get
        {
            return PlayerPrefs.GetString("dispalyName");
        }
        set
        {
            PlayerPrefs.SetString("dispalyName", value);
        }
    }
    /// <summary>
    /// On first read, a missing key, marked by -1, is replaced with a persisted 50/50 random
    /// choice, so each install stays in one group from then on.
    /// </summary>
    public static bool IsTestUser
    {
        get
        {
            if(PlayerPrefs.GetInt("IsTestUser",-1) == -1)
            {
                int isTest = UnityEngine.Random.value < 0.5 ? 1 : 0;
                PlayerPrefs.SetInt("IsTestUser", isTest);
            }
            return PlayerPrefs.GetInt("IsTestUser", -1) == 1;
        }
    }
    public static int IsGame
    {
        get
        {
            return PlayerPrefs.GetInt("IsGame");
        }
        set
        {
            PlayerPrefs.SetInt("IsGame", value);
        }
    }
}
