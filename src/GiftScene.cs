/*
 * Redeems typed gift codes for balloon skins and gold, and keeps one PlayerPrefs flag per code
 * family so that each family pays out only once on a device. Sure reads the input field and takes
 * the first branch whose five-letter prefix, exact length and unclaimed flag all match. It then
 * parses the trailing digits and, if the number is in range, unlocks and equips a skin, adds gold,
 * sets the family flag and refreshes the skin UI. Input that matches no branch, or that belongs to
 * an already claimed family, gets the error tip. OnEnable clears the cached code and the tip each
 * time the panel is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftScene : SceneCtrl
{
    /// <summary>
    /// Feedback label: Sure writes the success or error text here, and OnEnable blanks it.
    /// </summary>
    public Text Tip;
    /// <summary>
    /// Cached code text. Sure overwrites it from inputText at its start, so the value EndEdit
    /// stores never reaches the checks.
    /// </summary>
    private string code;
    public InputField inputText;

    /// <summary>
    /// Persisted claim flag for the BBLLA family, stored as 1 or 0 under a key equal to the
    /// property name, with a missing key read as false. The eight flags below follow the same
    /// pattern, and Sure tests each one before its branch and sets it after a successful claim.
    /// </summary>
    public static bool HasGetBlueReward
    {
        get { return PlayerPrefs.GetInt("HasGetBlueReward", 0) == 1; }
        set
        {
            // Setting false stores 0, which the getter reads as unclaimed, so the family can be
            // redeemed again.
            if (value == true)
                PlayerPrefs.SetInt("HasGetBlueReward", 1);
            else
                PlayerPrefs.SetInt("HasGetBlueReward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the BBLLB family, which grants skin 7.
    /// </summary>
    public static bool HasGetRedReward
    {
        get { return PlayerPrefs.GetInt("HasGetRedReward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGetRedReward", 1);
            else
                PlayerPrefs.SetInt("HasGetRedReward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the BHQQF family, which grants skin 27.
    /// </summary>
    public static bool HasGetValentineReward
    {
        get { return PlayerPrefs.GetInt("HasGetValentineReward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGetValentineReward", 1);
            else
                PlayerPrefs.SetInt("HasGetValentineReward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the BBLLC family, which grants skin 2.
    /// </summary>
    public static bool HasGetYellowReward
    {
        get { return PlayerPrefs.GetInt("HasGetYellowReward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGetYellowReward", 1);
            else
                PlayerPrefs.SetInt("HasGetYellowReward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the BBZLA family, which grants skin 12.
    /// </summary>
    public static bool HasGetDragonReward
    {
        get { return PlayerPrefs.GetInt("HasGetDragonReward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGetDragonReward", 1);
            else
                PlayerPrefs.SetInt("HasGetDragonReward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the BBZLB family, which grants skin 11.
    /// </summary>
    public static bool HasGetFootBallReward
    {
        get { return PlayerPrefs.GetInt("HasGetFootBallReward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGetFootBallReward", 1);
            else
                PlayerPrefs.SetInt("HasGetFootBallReward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the ten-character BBFTN family, which grants skin 13.
    /// </summary>
    public static bool HasGet_4399Reward
    {
        get { return PlayerPrefs.GetInt("HasGet_4399Reward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGet_4399Reward", 1);
            else
                PlayerPrefs.SetInt("HasGet_4399Reward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the ten-character BBFTH family, which grants skin 14.
    /// </summary>
    public static bool HasGetHaoYouReward
    {
        get { return PlayerPrefs.GetInt("HasGetHaoYouReward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGetHaoYouReward", 1);
            else
                PlayerPrefs.SetInt("HasGetHaoYouReward", 0);
        }
    }

    /// <summary>
    /// Claim flag for the ten-character ASDQQ family, which grants skin 28 and 60 gold.
    /// </summary>
    public static bool HasGetChristmasReward
    {
        get { return PlayerPrefs.GetInt("HasGetChristmasReward", 0) == 1; }
        set
        {
            if (value == true)
                PlayerPrefs.SetInt("HasGetChristmasReward", 1);
            else
                PlayerPrefs.SetInt("HasGetChristmasReward", 0);
        }
    }

    /// <summary>
    /// Runs on every activation, so tip text from an earlier visit never shows again; the input
    /// field's own text is not reset here.
    /// </summary>
    private void OnEnable()
    {
        code = string.Empty;
        Tip.text = string.Empty;
    }

    /// <summary>
    /// Stores the given string as the code, but Sure replaces it with inputText.text before any
    /// check runs.
    /// </summary>
    public void EndEdit(string _s)
    {
        code = _s;
    }

    /// <summary>
    /// Branches are tested in order, and each one needs its prefix, an exact length and an
    /// unclaimed flag. A code whose family is already claimed falls through the later branches and
    /// ends at the final error tip. Example: "BBLLA0042" has length 9 and prefix BBLLA, and its
    /// suffix "0042" parses to 42, which lies in 1..5000, so skin 9 and 10 gold are granted.
    /// </summary>
    public void Sure()
    {
        code = inputText.text;
        Debug.Log("inputText.text" + inputText.text);
        // Nine-character families are a five-letter prefix plus four characters. The length test
        // comes first, so empty or short input never reaches the parsing.
        if (code.Length == 9 && code.StartsWith("BBLLA") && !HasGetBlueReward)
        {
            try
            {
                // Remove(0, 5) drops the prefix and leaves four characters. int.Parse with default
                // styles also accepts a leading sign or surrounding spaces, so "BBLLA+123" gives
                // 123, while letters raise FormatException.
                int _i = int.Parse(code.Remove(0, 5));
                Debug.Log("_i" + _i);
                // Zero or negative values, such as the 0 from "BBLLA0000", take the error tip
                // without setting the flag, so the player can try again.
                if (_i > 0 && _i <= 5000)
                {
                    Tip.text = "恭喜";
                    // The int is concatenated into the key "BalloonSkin9", which is stored with
                    // value 0, and the same id is then made the current skin.
                    PlayerPrefs.SetInt("BalloonSkin" + 9, 0);
                    GameManager.BalloonSkinID = 9;
                    GameManager.Gold += 10;
                    // Once this flag is set the branch never matches again, and later codes with
                    // this prefix fall through to the error tip.
                    HasGetBlueReward = true;

                    // Refreshes the skin title items so they pick up the newly set skin id.
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    // Check is a static delegate, and the null test skips this refresh when
                    // nothing has been assigned to it.
                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                    // The three BBLL branches request a normal ad after granting the reward; the
                    // BBZL, BHQQF and ten-character branches do not.
                    TJAds.ShowNormal(new TJAds.Param());
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                // The tip is set only for FormatException; any other exception is just logged and
                // leaves the tip unchanged.
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBLLB") && !HasGetRedReward)
        {
            try
            {
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 5000)
                {
                    Tip.text = "恭喜";
                    // Same flow as the BBLLA branch, with skin 7 and the red flag.
                    PlayerPrefs.SetInt("BalloonSkin" + 7, 0);
                    GameManager.BalloonSkinID = 7;
                    GameManager.Gold += 10;
                    HasGetRedReward = true;

                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                    TJAds.ShowNormal(new TJAds.Param());
                }
                else
                {
                    Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBLLC") && !HasGetYellowReward)
        {
            try
            {
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 5000)
                {
                    Tip.text = "恭喜";
                    // Same flow, with skin 2 and the yellow flag.
                    PlayerPrefs.SetInt("BalloonSkin" + 2, 0);
                    GameManager.BalloonSkinID = 2;
                    GameManager.Gold += 10;
                    HasGetYellowReward = true;

                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                    TJAds.ShowNormal(new TJAds.Param());
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBZLA") && !HasGetDragonReward)
        {
            try
            {
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 5000)
                {
                    Tip.text = "恭喜";
                    // Same flow, with skin 12 and the dragon flag, but no ad is requested after
                    // the grant.
                    PlayerPrefs.SetInt("BalloonSkin" + 12, 0);
                    GameManager.BalloonSkinID = 12;
                    GameManager.Gold += 10;
                    HasGetDragonReward = true;

                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BBZLB") && !HasGetFootBallReward)
        {
            try
            {
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 5000)
                {
                    Tip.text = "恭喜";
                    // Same flow, with skin 11 and the football flag.
                    PlayerPrefs.SetInt("BalloonSkin" + 11, 0);
                    GameManager.BalloonSkinID = 11;
                    GameManager.Gold += 10;
                    HasGetFootBallReward = true;

                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 9 && code.StartsWith("BHQQF") && !HasGetValentineReward)
        {
            try
            {
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 5000)
                {
                    Tip.text = "恭喜";
                    // Same flow, with skin 27 and the valentine flag.
                    PlayerPrefs.SetInt("BalloonSkin" + 27, 0);
                    GameManager.BalloonSkinID = 27;
                    GameManager.Gold += 10;
                    HasGetValentineReward = true;

                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 10 && code.StartsWith("BBFTN") && !HasGet_4399Reward)
        {
            try
            {
                // Ten-character families carry a five-character suffix, and the accepted range is
                // 1..50000. For example, "BBFTN12345" parses to 12345 and is granted, while
                // "BBFTN60000" is rejected.
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 50000)
                {
                    Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 13, 0);
                    GameManager.BalloonSkinID = 13;
                    GameManager.Gold += 10;
                    HasGet_4399Reward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 10 && code.StartsWith("ASDQQ") && !HasGetChristmasReward)
        {
            try
            {
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 50000)
                {
                    Tip.text = "恭喜";
                    // Grants skin 28.
                    PlayerPrefs.SetInt("BalloonSkin" + 28, 0);
                    GameManager.BalloonSkinID = 28;
                    // This family alone adds 60 gold; every other branch adds 10.
                    GameManager.Gold += 60;
                    HasGetChristmasReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (code.Length == 10 && code.StartsWith("BBFTH") && !HasGetHaoYouReward)
        {
            try
            {
                int _i = int.Parse(code.Remove(0, 5));
                if (_i > 0 && _i <= 50000)
                {
                    Tip.text = "恭喜";
                    // Same ten-character flow, with skin 14 and the HaoYou flag.
                    PlayerPrefs.SetInt("BalloonSkin" + 14, 0);
                    GameManager.BalloonSkinID = 14;
                    GameManager.Gold += 10;
                    HasGetHaoYouReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();

                    if (UIBalloonSkin.Check != null)
                        UIBalloonSkin.Check();
                }
                else
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.GetType().ToString());
                if (e.GetType() == typeof(System.FormatException))
                {
                    Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else
        {
            // Reached by any code that fits no prefix-and-length pair, including empty input and
            // codes of a family already claimed.
            Tip.text = "请输入正确的兑换码";
        }
    }

    public void Close()
    {
        // Hands the close to SceneManager under the Gift id; the next OnEnable resets the code and
        // tip.
        SceneManager.instance.CloseScene(SceneManager.SceneName.Gift);
    }
}
