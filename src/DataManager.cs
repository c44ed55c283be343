/*
 * Keeps the game's saved settings, scores and shop state in PlayerPrefs, and fills in defaults
 * whenever the component is enabled. Mode, audio, sliced-fruit and score values use plain key
 * names with int values. Each background and crossbow is stored under the MD5 hex of its name,
 * holding the MD5 of the name plus "True" or "False". Two more hashed keys, "Background" and
 * "Crossbow", hold the equipped item as the MD5 of its name plus "True". Readers recompute these
 * hashes and compare strings, so a name spelled differently from the seeded ones never matches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System.Security.Cryptography;

public class DataManager : MonoBehaviour {

	public static DataManager Instance = new DataManager();

	/// <summary>
	/// Runs SetData each time the component is enabled; because each default is guarded by HasKey,
	/// repeat runs leave saved values unchanged.
	/// </summary>
	private void OnEnable() 
	{
		SetData();
	}

	/// <summary>
	/// Writes a default only for keys that are absent, so existing progress survives. Shop keys are
	/// looked up by their hashed name, so the test is HasKey(md5Sum(x)), not HasKey(x).
	/// </summary>
	void SetData()
	{
		if (!PlayerPrefs.HasKey("GameMode"))
		{
			PlayerPrefs.SetInt("GameMode",(int)FruitRanger.GameMode.Classic);
		}

		if (!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefs.SetInt("Music",1);
		}
		if (!PlayerPrefs.HasKey("Sfx"))
		{
			PlayerPrefs.SetInt("Sfx",1);
		}

		if (!PlayerPrefs.HasKey("FruitSliced"))
		{
			PlayerPrefs.SetInt("FruitSliced",0);
		}

		if (!PlayerPrefs.HasKey("HSEndless"))
		{
			PlayerPrefs.SetInt("HSEndless", 0);
		}

		if (!PlayerPrefs.HasKey("HSEndlessLS"))
		{
			PlayerPrefs.SetInt("HSEndlessLS", 0);
		}

		if (!PlayerPrefs.HasKey("HSTimeChallenge"))
		{
			PlayerPrefs.SetInt("HSTimeChallenge", 0);
		}

		if (!PlayerPrefs.HasKey("HSTimeChallengeLS"))
		{
			PlayerPrefs.SetInt("HSTimeChallengeLS", 0);
		}

		// The equipped-background slot starts at Background1 and the crossbow slot at CDefault;
		// ownership of each item is seeded separately below.
		if (!PlayerPrefs.HasKey(md5Sum("Background")))
		{
			PlayerPrefs.SetString(md5Sum("Background"), md5Sum("Background1True"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("Crossbow")))
		{
			PlayerPrefs.SetString(md5Sum("Crossbow"), md5Sum("CDefaultTrue"));
		}

		// All eight background ownership keys, including Background1, start with their False hash.
		if (!PlayerPrefs.HasKey(md5Sum("Background1")))
		{
			PlayerPrefs.SetString(md5Sum("Background1"), md5Sum("Background1False"));
		}
		if (!PlayerPrefs.HasKey(md5Sum("Background2")))
		{
			PlayerPrefs.SetString(md5Sum("Background2"), md5Sum("Background2False"));
		}
		if (!PlayerPrefs.HasKey(md5Sum("Background3")))
		{
			PlayerPrefs.SetString(md5Sum("Background3"), md5Sum("Background3False"));
		}
		if (!PlayerPrefs.HasKey(md5Sum("Background4")))
		{
			PlayerPrefs.SetString(md5Sum("Background4"), md5Sum("Background4False"));
		}
		if (!PlayerPrefs.HasKey(md5Sum("Background5")))
		{
			PlayerPrefs.SetString(md5Sum("Background5"), md5Sum("Background5False"));
		}
		if (!PlayerPrefs.HasKey(md5Sum("Background6")))
		{
			PlayerPrefs.SetString(md5Sum("Background6"), md5Sum("Background6False"));
		}
		if (!PlayerPrefs.HasKey(md5Sum("Background7")))
		{
			PlayerPrefs.SetString(md5Sum("Background7"), md5Sum("Background7False"));
		}
		if (!PlayerPrefs.HasKey(md5Sum("Background8")))
		{
			PlayerPrefs.SetString(md5Sum("Background8"), md5Sum("Background8False"));
		}
		// CDefault is the only crossbow seeded as owned; the other nine start with their False
		// hash.
		if (!PlayerPrefs.HasKey(md5Sum("CDefault")))
		{
			PlayerPrefs.SetString(md5Sum("CDefault"), md5Sum("CDefaultTrue"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CDarkKnight")))
		{
			PlayerPrefs.SetString(md5Sum("CDarkKnight"), md5Sum("CDarkKnightFalse"));
		}
		
		if (!PlayerPrefs.HasKey(md5Sum("CWarMachine")))
		{
			PlayerPrefs.SetString(md5Sum("CWarMachine"), md5Sum("CWarMachineFalse"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CWhiteAngel")))
		{
			PlayerPrefs.SetString(md5Sum("CWhiteAngel"), md5Sum("CWhiteAngelFalse"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CDarkAngel")))
		{
			PlayerPrefs.SetString(md5Sum("CDarkAngel"), md5Sum("CDarkAngelFalse"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CScorpionKing")))
		{
			PlayerPrefs.SetString(md5Sum("CScorpionKing"), md5Sum("CScorpionKingFalse"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CElectricRat")))
		{
			PlayerPrefs.SetString(md5Sum("CElectricRat"), md5Sum("CElectricRatFalse"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CFrozenBow")))
		{
			PlayerPrefs.SetString(md5Sum("CFrozenBow"), md5Sum("CFrozenBowFalse"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CTreeOfBow")))
		{
			PlayerPrefs.SetString(md5Sum("CTreeOfBow"), md5Sum("CTreeOfBowFalse"));
		}

		if (!PlayerPrefs.HasKey(md5Sum("CGreenBow")))
		{
			PlayerPrefs.SetString(md5Sum("CGreenBow"), md5Sum("CGreenBowFalse"));
		}
	}

	/// <summary>
	/// Returns null when the stored value matches none of the listed backgrounds.
	/// </summary>
	public string getSetupBackground()
	{
		// Compares the slot with the hash of each BackgroundN plus "True" in turn. After
		// EquipItem(0, "Background3") the slot holds md5Sum("Background3True"), so this returns
		// "Background3".
		string equippedValue = PlayerPrefs.GetString(md5Sum("Background"));
		
		if(equippedValue == md5Sum("Background1True")) 
		{
			return "Background1";
		}
		if(equippedValue == md5Sum("Background2True")) 
		{
			return "Background2";
		}
		if(equippedValue == md5Sum("Background3True")) 
		{
			return "Background3";
		}
		if(equippedValue == md5Sum("Background4True")) 
		{
			return "Background4";
		}
		
		if(equippedValue == md5Sum("Background5True")) 
		{
			return "Background5";
		}		
		if(equippedValue == md5Sum("Background6True")) 
		{
			return "Background6";
		}
		if(equippedValue == md5Sum("Background7True")) 
		{
			return "Background7";
		}
		if(equippedValue == md5Sum("Background8True")) 
		{
			return "Background8";
		}
		
		return null;
	}

	/// <summary>
	/// Uses the same matching as getSetupBackground over the ten crossbow names and returns null
	/// when none matches.
	/// </summary>
	public string getSetupCrossbow()
	{
		string equippedValue = PlayerPrefs.GetString(md5Sum("Crossbow"));
		
		if(equippedValue == md5Sum("CDefaultTrue")) 
		{
			return "CDefault";
		}

		if(equippedValue == md5Sum("CDarkKnightTrue")) 
		{
			return "CDarkKnight";
		}

		if(equippedValue == md5Sum("CWarMachineTrue")) 
		{
			return "CWarMachine";
		}

		if(equippedValue == md5Sum("CWhiteAngelTrue")) 
		{
			return "CWhiteAngel";
		}

		if(equippedValue == md5Sum("CDarkAngelTrue")) 
		{
			return "CDarkAngel";
		}

		if(equippedValue == md5Sum("CScorpionKingTrue")) 
		{
			return "CScorpionKing";
		}

		if(equippedValue == md5Sum("CElectricRatTrue")) 
		{
			return "CElectricRat";
		}

		if(equippedValue == md5Sum("CFrozenBowTrue")) 
		{
			return "CFrozenBow";
		}

		if(equippedValue == md5Sum("CTreeOfBowTrue")) 
		{
			return "CTreeOfBow";
		}

		if(equippedValue == md5Sum("CGreenBowTrue")) 
		{
			return "CGreenBow";
		}

		return null;
	}
	
	/// <summary>
	/// Endless maps to GameMode.Classic and time challenge to GameMode.Arcade; getGameMode returns
	/// the stored int of the enum value.
	/// </summary>
	public void setGameToEndless()
	{
		PlayerPrefs.SetInt("GameMode",(int)FruitRanger.GameMode.Classic);
	}
	public void setGameToTimeChallenge()
	{
		PlayerPrefs.SetInt("GameMode",(int)FruitRanger.GameMode.Arcade);
	}

	public int getGameMode()
	{
		return PlayerPrefs.GetInt("GameMode");
	}
	
	/// <summary>
	/// Adds to the saved total rather than replacing it: with 40 stored, SetFruitSliced(5) stores
	/// 45. The sum is plain int addition.
	/// </summary>
	public void SetFruitSliced(int sliced)
	{
		int alreadySliced = PlayerPrefs.GetInt("FruitSliced");

		sliced += alreadySliced;

		PlayerPrefs.SetInt("FruitSliced", sliced);
	}

	public int GetFruitSliced()
	{
		return PlayerPrefs.GetInt("FruitSliced");
	}
	
	public void setLastscore(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	/// <summary>
	/// Writes only when value is strictly greater than the stored one. A missing key reads as 0, so
	/// a first score of 0 or less is not written.
	/// </summary>
	public void setHighscore(string key, int value)
	{
		if(value > PlayerPrefs.GetInt(key))
			PlayerPrefs.SetInt(key, value);
	}

	public int getHighScore(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	/// <summary>
	/// Reads the key exactly as getHighScore does; the key passed in decides which score comes
	/// back.
	/// </summary>
	public int getLastScore(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Returns the raw hash stored in the crossbow slot, not a name; getSetupCrossbow gives the
	/// name.
	/// </summary>
	public string getCrossbowUsed()
	{
		return PlayerPrefs.GetString(md5Sum("Crossbow"));
	}

	/// <summary>
	/// Type 0 sets the background slot and type 1 the crossbow slot; any other type writes nothing.
	/// The item's ownership key is not read here.
	/// </summary>
	public void EquipItem(int type, string itemName)
	{
		if (type == 0)
		{
			PlayerPrefs.SetString(md5Sum("Background"), md5Sum(itemName + "True"));
		}
		else if(type == 1)
		{
			PlayerPrefs.SetString(md5Sum("Crossbow"), md5Sum(itemName + "True"));
		}
	}

	/// <summary>
	/// Marks the item owned by storing its True hash under its hashed name; any name is accepted,
	/// not only the seeded ones.
	/// </summary>
	public void buyItem(string itemName)
	{
		PlayerPrefs.SetString(md5Sum(itemName), md5Sum(itemName + "True"));
	}

	/// <summary>
	/// Returns true when itemName is equipped in either slot, so the caller need not say whether it
	/// is a background or a crossbow.
	/// </summary>
	public bool isItemEquipped(string itemName)
	{
		if (PlayerPrefs.GetString(md5Sum("Background")) == md5Sum(itemName + "True") || PlayerPrefs.GetString(md5Sum("Crossbow")) == md5Sum(itemName + "True"))
		{
			return true;
		}
		return false;
	}

	public bool isItemPurchased(string itemName)
	{
		if (PlayerPrefs.GetString(md5Sum(itemName)) == md5Sum(itemName + "True") )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Performs the same ownership comparison as isItemPurchased.
	/// </summary>
	public bool GetItemStatus(string itemName)
	{
		if (PlayerPrefs.GetString(md5Sum(itemName)) == md5Sum(itemName + "True") )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Music and Sfx are seeded to 1; the setters store any int unchanged.
	/// </summary>
	public int GetMusicVolume()
	{
		return PlayerPrefs.GetInt("Music");
	}

	public void SetMusicVolume(int _volume)
	{
		PlayerPrefs.SetInt("Music", _volume);
	}

	public int GetSfxVolume()
	{
		return PlayerPrefs.GetInt("Sfx");
	}

	public void SetSfxVolume(int _volume)
	{
		PlayerPrefs.SetInt("Sfx", _volume);
	}

	/// <summary>
	/// Hashes the UTF-8 bytes with MD5 and writes each of the 16 bytes as two lowercase hex digits,
	/// giving 32 characters. A byte of 10 becomes "a" from Convert.ToString and "0a" after PadLeft,
	/// so the final PadLeft(32) changes nothing.
	/// </summary>
	string md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        using MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

}
