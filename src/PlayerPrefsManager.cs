/*
 * Collects the PlayerPrefs key names used across the game in one static class, grouped by topic
 * into nested static classes. It also has two helpers that add to or subtract from a stored
 * integer. Callers pass these names straight to PlayerPrefs, so changing a string here makes the
 * game read a different stored value from then on.
 */
using UnityEngine;

/// <summary>
/// All PlayerPrefs Strings and values accesible from here.
/// </summary>
public class PlayerPrefsManager : MonoBehaviour {

	// General
	public static string Coins = "Coins";
    public static string TotalScore = "TotalScore";
    public static string IntroMessage = "IntroMessage";
    
	// Levels
	public static string LastCompletedLevel = "LastCompletedLevel";    

	public static class Rating {
		public static string LastRatingPopopLevel = "LastRatingPopopLevel";
		public static string DidRate = "DidRate";
	}
    
	// Guns Related
    public static class Guns {
        public static string lastUnlockedGunID = "LastUnlockedGun";
        public static string equipedGun = "EquipedGun";
        /// <summary>
        /// Suffix that is appended to a gun identifier to form the key for that gun's level.
        /// </summary>
        public static string levelExtension = "_GunLevel";
        public static string equipedGuns = "EquipGuns";			// to keep track of collected weapons for upgrade
    }

    public static string GamePlayedSinceLastBought = "GamePlayedSinceLastBought";
    public static string UnlockGunAnimPlayed = "UnlockGunAnimPlayed";

    public static string BonusLevelCompleted = "BonusLevelCompleted";

    // Consumables
    public static class Consumables {
        public static string airStrike = "AirStrike";
        public static string grenade = "Grenade";
        public static string blast = "Blast";
        public static string healthPack = "HealthPack";
    }

    // InApp
    public static class InApp {
        public static string noAds = "NoAds";
        public static string LikeBrutal = "LikeBrutal";
        public static string LikeSpacewave = "LikeSpacewave";
    }
   

    // Achivements
    public static string CurrentBadgeId = "CurrentBadgeId";

    // Options
    public static class Options{
        public static string VolumeMusic = "VolumeMusic";
        public static string VolumeFX = "VolumeFX";
    }
    
    // Tuto
    public static class Tutorial{
        public static string Consumable = "TutoConsumable";
        public static string EquipGun = "TutoEquipGun";
    }

    // Helper methods
    public static void AddInt(string varName, int qte) {
        // A key that has never been set reads as 0, so the first AddInt(key, 5) stores 5.
        PlayerPrefs.SetInt(varName, PlayerPrefs.GetInt(varName) + qte);
    }
    public static void RemoveInt(string varName, int qte) {
        // The stored value is floored at zero: a stored 3 minus 5 gives -2, which is saved as 0.
        int res = PlayerPrefs.GetInt(varName) - qte;
        PlayerPrefs.SetInt(varName, (res > 0) ? res : 0);
    }
    
}
