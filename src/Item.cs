/*
 * Holds shop item data and derives from it what the shop shows. GetPrice picks the unlock price, a
 * per-level price or none from the lock, sample and level state. GetPropertyValues and
 * GetPropertyLimits read rows of a level-by-property table whose last row holds the limits.
 * SetText builds name and description key strings from Id and the upgraded flag. Callers change
 * fields and call NotifyChange to run the OnItemChanged listeners.
 */
using System;
using UnityEngine;
using System.Linq;

public class Bonus
{
    public string Type;
    public int Quantity;
}

public class Item
{
    public string Id;
    public string Name;
    public string Description;
    public int Quantity;
    public bool Locked;
    public string LockedDescription;
    public string UnlockedInMission; // Only need to store this for NEW badge
    public Price? UnlockPrice;
    public Price? OfferPrice;
    public int TotalLevels;
    public int CurrentLevel;
    public ItemType Type;
    public Price[] Price;
    public int Rank;
    public Bonus[] Bonus;
    public string[] Properties;  // Strings to be displayed as properties of the weapon alongside properties - e.g. "Ammo: 24" or "Rate of Fire: Fast"
    public int[,] PropertyValues; // Ints to be compared with the limit for improvement bars - e.g. 24 or 2) - also stores previous level's properties under key [0,x]

    public int BloodPerKill;
    public int StartAmmo;
    public int AmmoUpgrade;
    public int Damage;
    public int ProjectileDamage;
    public int Projectiles;
    public float Spread;
    public int[] BlockDamage;

    public bool upgraded;
    
    // Awarded on purchase/unlock
    public Reward Reward;
    public Reward UnlockSubstituteReward;
    public Reward LevelSubstituteReward;

    // Event for listeners
    public Action OnItemChanged;

    /// <summary>
    /// Setting this rebuilds Name and Description through SetText, while writing the upgraded field
    /// directly leaves them stale.
    /// </summary>
    public bool Upgraded
    {
        get
        {
            return upgraded;
        }

        set
        {
            upgraded = value;
            SetText();
        }
    }

    public bool IsSampled
    {
        get
        {
            return GameData.SampledWeapon != null && GameData.SampledWeapon.Id == Id;
        }
    }

    public void NotifyChange()
    {
        // Copying the delegate to a local first means a listener removed between the null check
        // and the call cannot cause a null invoke.
        var handler = OnItemChanged;
        if (handler != null)
        {
            handler();
        }
    }

    public Price? GetPrice()
    {
        // A sampled item is priced like a locked one, so it shows its unlock price rather than a
        // level price.
        if (Locked || IsSampled)
        {
            if (UnlockPrice != null)
            {
                return UnlockPrice.Value;
            }

            // an item that is locked, but has no unlock price is given
            // for free.
            return null;
        }

        if (Price == null || Price.Length == 0)
        {
            return null;
        }

        if (CurrentLevel == 0)
        {
            return Price[0];
        }

        if (TotalLevels == CurrentLevel)
        {
            // transient items can be re-bought
            if (Type == ItemType.Transient)
            {
                return Price[Price.Length-1];
            }

            // not available for purchase
            return null;
        }

        // Clamping reuses the last entry when levels outnumber prices: with three prices and
        // TotalLevels 6, CurrentLevel 5 gives Price[2] and CurrentLevel 1 gives Price[1].
        return Price[Math.Min(CurrentLevel, Price.Length - 1)];
    }

    public Bonus GetBonus()
    {
        if (Bonus == null || Bonus.Length == 0)
        {
            return null;
        }
        // Guard against overrun
        return Bonus[Math.Min(CurrentLevel, Bonus.Length -1)];
    }

    // Utility function to game out what should be displayed for properties bars & texts
    public string GetPropertyName(int i)
    {
        // Properties must be non-null and i in range, or the indexing throws.
        return "ShopItems/" + Properties[i];
    }

    public int[] GetPropertyValues()
    {
        if (PropertyValues != null)
        {
            // Row 0 serves both level 0 and level 1, and the last row is never read here because
            // GetPropertyLimits uses it: with four rows, CurrentLevel 3 reads row 2, and
            // CurrentLevel 5 is clamped to row 2 as well.
            int level = Mathf.Max(0, CurrentLevel - 1);

            // Make sure it doesn't go over the limit
            level = Mathf.Min(PropertyValues.GetLength(0)-2, level);

            // Holds one entry per property column, copied out of the chosen row.
            var values = new int[PropertyValues.GetLength(1)];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = PropertyValues[level, i];
            }

            return values;
        }
        return null;
    }

    public int[] GetPropertyLimits()
    {
        if (PropertyValues != null)
        {
            // The last row holds each property's maximum for its bar.
            int level = PropertyValues.GetLength(0) - 1;

            var values = new int[PropertyValues.GetLength(1)];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = PropertyValues[level, i];
            }

            return values;
        }
        return null;
    }

    public int GetAmmo()
    {
        if (CurrentLevel > 0)
        {
            // Ammo grows linearly with level: StartAmmo 10 and AmmoUpgrade 2 at CurrentLevel 3
            // gives 16.
            return StartAmmo + (AmmoUpgrade * CurrentLevel);
        }
        return StartAmmo;
    }
    
    public void SetText()
    {
        // Drops the first three characters of Id, so Id needs at least three or Substring throws;
        // Id "XYZPISTOL" gives "ShopItems/PISTOL", then "ShopItems/PISTOL_NAME_UPGRADED" when
        // upgraded.
        string idName = "ShopItems/" + Id.Substring(3);
        
        string name = idName + "_NAME";
        if(upgraded == true)
        {
            name += "_UPGRADED";
        }

        string description = idName + "_DESCRIPTION";
        if (upgraded == true)
        {
            description += "_UPGRADED";
        }

        this.Name = name;
        this.Description = description;

        // The locked description key ignores the upgraded flag.
        string lockedDescription = idName + "_LOCKED_DESCRIPTION";
        this.LockedDescription = lockedDescription;
    }

    public void Print()
    {
        // Dumps the main fields at warning level, skipping null arrays and a null UnlockPrice.
        Debug.LogWarning("Id: " + this.Id);

        Debug.LogWarning("Name: " + this.Name);
        Debug.LogWarning("Description: " + this.Description);
        Debug.LogWarning("Quantity: " + this.Quantity);
        Debug.LogWarning("Type: " + this.Type);
        if (this.Price != null)
        {
            for (int i = 0; i < this.Price.Length; i++)
            {
                PrintPrice(i, this.Price[i]);
            }
        }

        Debug.LogWarning("Locked: " + this.Locked);
        Debug.LogWarning("LockedDescription: " + this.LockedDescription);
        if (this.UnlockPrice != null)
        {
            PrintPrice(this.UnlockPrice.Value);
        }
        Debug.LogWarning("TotalLevels: " + this.TotalLevels);
        Debug.LogWarning("CurrentLevel: " + this.CurrentLevel);

        if (this.Properties != null)
        {
            for (int i = 0; i < this.Properties.Length; i++)
            {
                Debug.LogWarning(i + " Property: " + this.Properties[i]);
            }
        }
        if (this.PropertyValues != null)
        {
            for (int levelIndex = 0; levelIndex < this.PropertyValues.GetLength(0); levelIndex++)
            {
                Debug.LogWarning("PropertyValues level " + levelIndex + ":\n");
                for (int i = 0; i < this.PropertyValues.GetLength(1); i++)
                {
                    Debug.LogWarning("\t" + levelIndex +": " + this.PropertyValues[levelIndex, i]);
                }
            }
        }
    }

    public void PrintPrice(Price price)
    {
        Debug.LogWarning(" Price Type: " + price.Type);
        Debug.LogWarning(" Price: " + price.Quantity);
    }

    public void PrintPrice(int i, Price price)
    {
        Debug.LogWarning(i + " Price Type: " + price.Type);
        Debug.LogWarning(i + " Price: " + price.Quantity);
    }
}
