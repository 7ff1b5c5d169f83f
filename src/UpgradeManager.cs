/*
 * Runs the upgrade screen for the garage's selected tank as a 5 × 5 grid of UpgradeInfo icons.
 * There is one row per stat (Armor, Speed, FireDamage, ReloadSpeed, Mobility) and one column per
 * level, so an icon's index is row * 5 + level - 1. Initialize must run first: it finds Account
 * and CashHandler, fills the price table keyed by tank ID and builds the grid, and OnEnable does
 * nothing until then. SelectedUpgrade selects levels from the first unowned one up to a clicked
 * icon as money allows, keeping totalCost. ConfirmUpgrades buys each selected run through Account,
 * then refreshes money, the garage list and unlock progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour
{
    public TankUpgradeStats tankUpgradeStats;

    CashHandler cashHandler;
    Account account;

    public GarageManager garageManager = null;
    private TankInfo selected = null;
    private List<UpgradeInfo> upgradeInfos = new List<UpgradeInfo>();
    private List<UpgradeInfo> rowUpgrades = new List<UpgradeInfo>();
    /// <summary>
    /// Price table per tank ID, 1 to 15; each entry gives the price of levels 1 to 5 and is shared
    /// by all five stat rows.
    /// </summary>
    private Dictionary<int, UpgradeCost> costInfos = new Dictionary<int, UpgradeCost>();
    /// <summary>
    /// Grid cell size: the upgradesArea scale divided by five columns and five rows.
    /// </summary>
    private float sizeX;
    private float sizeY;

    private UpgradeInfo previous;

    public GameObject upgradeIconInstance;
    public Transform upgradesParent;
    public Transform upgradesArea;

    private int upgradesTotalCount = 0;

    public UILabel information;
    /// <summary>
    /// Sum of the prices of every selected, unowned icon across all rows; it is checked against the
    /// player's money and reset to 0 after buying or re-enabling.
    /// </summary>
    public int totalCost = 0;

    public UILabel moneyInfo;
    public GameObject ConfirmButton;
    
    #region properties

    /// <summary>
    /// Setting this does not rebuild the grid; OnEnable later re-reads owned levels and prices from
    /// whatever tank it holds.
    /// </summary>
    public TankInfo Selected
    {
        get { return selected; }
        set { selected = value; }
    }

    /// <summary>
    /// Returns the list itself, in the row-major order InitializeUpgradeButtons builds.
    /// </summary>
    public List<UpgradeInfo> UpgradeInfos
    {
        get { return upgradeInfos; }
    }

    #endregion
    

    /// <summary>
    /// Dictionary.Add throws on an existing key, so this may run only once per instance; a tank ID
    /// outside 1 to 15 makes later costInfos lookups throw.
    /// </summary>
    private void SetCostValues()
    {
        costInfos.Add(1, new UpgradeCost( new int[]{ 75, 87, 102, 122, 147 } ));
        costInfos.Add(2, new UpgradeCost( new int[]{ 115, 127, 145, 168, 200 } ));
        costInfos.Add(3, new UpgradeCost( new int[]{ 145, 159, 181, 213, 261 } ));
        costInfos.Add(4, new UpgradeCost( new int[]{ 184, 215, 247, 298, 342 } ));
        costInfos.Add(5, new UpgradeCost( new int[]{ 242, 265, 297, 348, 412 } ));
        costInfos.Add(6, new UpgradeCost( new int[]{ 115, 127, 145, 168, 200 } ));
        costInfos.Add(7, new UpgradeCost( new int[]{ 145, 159, 181, 213, 261 } ));
        costInfos.Add(8, new UpgradeCost( new int[]{ 184, 215, 247, 293, 342 } ));
        costInfos.Add(9, new UpgradeCost( new int[]{ 242, 265, 297, 348, 412 } ));
        costInfos.Add(10, new UpgradeCost( new int[]{ 268, 302, 342, 393, 450 } ));
        costInfos.Add(11, new UpgradeCost( new int[]{ 145, 159, 181, 213, 261 } ));
        costInfos.Add(12, new UpgradeCost( new int[]{ 184, 215, 247, 298, 342 } ));
        costInfos.Add(13, new UpgradeCost( new int[]{ 242, 265, 297, 348, 412 } ));
        costInfos.Add(14, new UpgradeCost( new int[]{ 268, 302, 342, 393, 450 } ));
        costInfos.Add(15, new UpgradeCost( new int[]{ 345, 384, 430, 488, 543 } ));
    }

    /// <summary>
    /// called when one of the upgrade icon buttons has been clicked,
    /// looks what upgrade icon it is and sees which upgrades to customize
    /// </summary>
    /// <param name="_current"></param>
    public void SelectedUpgrade( GameObject _current)
    {
        UpgradeInfo clickedInfo = _current.GetComponent<UpgradeInfo>();
        rowUpgrades.Clear();

        #region calculations

        // An unrecognised UpgradeType keeps the Armor range, indices 0 to 4.
        int start = 0;
        int end = 5;

        switch (clickedInfo.UpgradeType)
        {
            case "Armor":
                start = 0;
                end = 5;
                break;
            case "Speed":
                start = 5;
                end = 10;
                break;
            case "FireDamage":
                start = 10;
                end = 15;
                break;
            case "ReloadSpeed":
                start = 15;
                end = 20;
                break;
            case "Mobility":
                start = 20;
                end = 25;
                break;
        }

        #region ORIGIN START/END
        int origin_start = 0;
        // Holds an index into the whole upgradeInfos list rather than a column, e.g. Speed level 3
        // is 7; it stays 0 if the clicked icon is not found in the row.
        int clickedIndex = 0;

        for (int i = start; i < end; i++)
        {
            // clickedIndex becomes the clicked icon's index within this row.
            if (upgradeInfos[i] == clickedInfo)
                clickedIndex = i;

            rowUpgrades.Add(upgradeInfos[i]);
        }
        #endregion

        #region NEW START

        bool found_new = false;

        // Moves start to the first unconfirmed level so already owned upgrades are neither charged
        // nor toggled; if every level up to the click is owned, start moves past the click.
        for (int i = start; i <= clickedIndex; i++)
        {
            if (!upgradeInfos[i].Confirmed)
            {
                start = i;

                found_new = true;
                break;
            }
        }
        // Example: with Speed levels 1 and 2 owned (indices 5 and 6), a click on level 4 (index 8)
        // gives start 7; a click on owned level 1 gives start 6, so the loop below only clears
        // selections to its right.
        if (!found_new) start = clickedIndex + 1;
        #endregion

        #region SELECTED

        bool wasSelected = false;

        // Clicking a selected icon deselects it and refunds its price; the loop below skips it and
        // clears everything to its right, so the selection ends just before that level.
        if (clickedInfo.Selected)
        {
            clickedInfo.Selected = false;
            totalCost -= clickedInfo.Cost;

            clickedInfo.UpdateState();

            wasSelected = true;                
        }

        #endregion

        rowUpgrades.Clear();

        #region SELECT UPGRADES

        // Money is read once; every check below compares it with totalCost, which also includes
        // selections in other rows.
        int currentMoney =  account.GetPlayerMoney();

        for (int i = start; i < end; i++)
        {
            if (wasSelected && i == clickedIndex) continue;
            
            //let user unselect
            if (i > clickedIndex)
            {
                if (upgradeInfos[i].Selected)
                {
                    //remove cost
                    //update manager cost
                    totalCost -= upgradeInfos[i].Cost;

                    //set state of cost and description + texture
                    upgradeInfos[i].Selected = false;
                    upgradeInfos[i].UpdateState();
                }
            }
            else if( currentMoney - (upgradeInfos[i].Cost + totalCost) >= 0)
            {
                // An icon that is already selected is not added to totalCost a second time.
                if (!upgradeInfos[i].Selected)
                {
                    totalCost += upgradeInfos[i].Cost;
                }

                //add cost
                //update manager cost
                upgradeInfos[i].Selected = true;

                //set state of cost and description + texture
                upgradeInfos[i].UpdateState();
            }
            else
            {
                //more value can't be added because we don't have enough money
                break;
            }
        }
        #endregion

        #endregion

        #region UPDATE UI

        // The confirm button's collider is enabled only while something is selected, and the click
        // sound plays only then.
        if (totalCost != 0)
        {
            SoundManager.GetSoundManager().Play2DSound("Menu_ButtonClick01", 1f, 1f, false, false);
            ConfirmButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            ConfirmButton.GetComponent<BoxCollider>().enabled = false;
        }

        // Three lines: current money, cost of the selection, and money left after buying it.
        moneyInfo.text = currentMoney.ToString() + "\n" + totalCost.ToString() + "\n" + (currentMoney - totalCost).ToString();
        // Previews the stat change the selected icons would give the selected tank.
        tankUpgradeStats.ShowUpgradeChange(upgradeInfos, selected.Tank);

        #endregion
    }

    /// <summary>
    /// Each selected, unowned icon adds its price to runCost. When the run ends, because the next
    /// icon is unselected or the icon is its row's last (index 4, 9, 14, 19 or 24), one BuyUpgrade
    /// call sends the tank name, stat key, that icon's number and the run's summed price. Example:
    /// Armor levels 2 and 3 selected make no call at index 1 and one call at index 2 with both
    /// prices added.
    /// </summary>
    public void ConfirmUpgrades()
    {
        string type = string.Empty;
        int runCost = 0;
        
        for (int i = 0; i < upgradeInfos.Count; i++)
        {
            if (!upgradeInfos[i].Confirmed && upgradeInfos[i].Selected)
            {
                 // Maps row names to the keys passed to BuyUpgrade; ReloadSpeed goes out as "fire"
                 // and FireDamage as "damage".
                 switch (upgradeInfos[i].UpgradeType)
                 {
                        case "Armor":
                            type = "armor";
                            break;
                        case "Speed":
                            type = "speed";
                            break;
                        case "FireDamage":
                            type = "damage";
                            break;
                        case "ReloadSpeed":
                            type = "fire";
                            break;
                        case "Mobility":
                            type = "mobility";
                            break;
                        default:
                            break;
                 }

                runCost += upgradeInfos[i].Cost;

                // The row of index i decides which index closes the run, so a run never carries
                // into the next stat.
                if (i < 5)
                {
                    if (i == 4)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                    else if (!upgradeInfos[i + 1].Selected)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                }
                else if (i < 10)
                {
                    if (i == 9)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                    else if (!upgradeInfos[i + 1].Selected)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                }
                else if (i < 15)
                {
                    if (i == 14)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                    else if (!upgradeInfos[i + 1].Selected)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                }
                else if (i < 20)
                {
                    if (i == 19)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                    else if (!upgradeInfos[i + 1].Selected)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                }
                else if (i < 25)
                {
                    if (i == 24)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                    else if (!upgradeInfos[i + 1].Selected)
                    {
                        account.BuyUpgrade(selected.Tank.TankName, type, upgradeInfos[i].number.ToString(), runCost.ToString());
                        runCost = 0;
                    }
                }

                // Each bought icon leaves the selection and becomes owned, so SelectedUpgrade
                // starts after it from now on.
                upgradeInfos[i].Selected = false;
                upgradeInfos[i].Confirmed = true;
            }
        }

        for (int i = 0; i < upgradeInfos.Count; i++)
        {
            upgradeInfos[i].UpdateState();
        }

        // account.GetMoney runs before CashHandler and the label below read the balance.
        account.GetMoney();
        cashHandler.UpdateCash();
        
        totalCost = 0;
        moneyInfo.text = account.GetPlayerMoney().ToString() + "\n" + "0" + "\n" + account.GetPlayerMoney().ToString();

        //update tank list informations
        selected = garageManager.UpdateYourTanksInfo(selected);
        // CheckUnlocking reads upgrade counts from selected, so it runs after selected is replaced
        // by the TankInfo the garage returns.
        CheckUnlocking();

        // Sorting follows the unlock check, which may mark another tank as buyable.
        garageManager.SortTanks();
        tankUpgradeStats.SetValues(selected.Tank);
        
        SoundManager.GetSoundManager().Play2DSound("Menu_ItemBought", 1f, 1f, false, false);
    }

    /// <summary>
    /// Sums the five owned-level counts, 0 to 25 on this grid. Below 15 the label shows progress
    /// toward the next tank; from 15 on it shows n / 25, or "Fully Upgraded" at 25. Each locked,
    /// not-yet-buyable tank whose RequiredTank equals this tank's ID gets Buy set and is redrawn.
    /// </summary>
    public void CheckUnlocking()
    {
        upgradesTotalCount = 0;
        upgradesTotalCount += selected.Tank.ArmorUpgrade;
        upgradesTotalCount += selected.Tank.SpeedUpgrade;
        upgradesTotalCount += selected.Tank.DamageUpgrade;
        upgradesTotalCount += selected.Tank.FireRateUpgrade;
        upgradesTotalCount += selected.Tank.MobilityUpgrade;

        information.text = "Next Tank" + "\n" + upgradesTotalCount + " / 15";

        if (upgradesTotalCount >= 15)
        {
            if (upgradesTotalCount != 25)
                information.text = "Fully" + "\n" + "Upgrade" + "\n" + upgradesTotalCount + " / 25";
            else
                information.text = "Fully Upgraded";

            //search which tanks is this tank the required tank for and unlock that tank
            List<TankInfo> tankInfos = garageManager.TankInfos;
            for (int i = 0; i < tankInfos.Count; i++)
            {
                if (tankInfos[i].Tank.RequiredTank == selected.Tank.ID)
                {
                    // A dependent that is already buyable or unlocked resets the label to the n /
                    // 25 text, even at 25; with several dependents, the last one checked decides
                    // the label.
                    if (!tankInfos[i].Buy && tankInfos[i].Locked)
                    {
                        tankInfos[i].Buy = true;
                        tankInfos[i].UpdateState();

                        information.text = "Unlocked" + "\n" + tankInfos[i].Tank.ClassType + "\n" + tankInfos[i].Tank.Tier;
                    }
                    else
                    {
                        information.text = "Fully" + "\n" + "Upgrade" + "\n" + upgradesTotalCount + " / 25";
                    }
                }
                
            }
        }
    }

    private void Initialize()
    {
        // Every money read in this class goes through the Account found here.
        cashHandler = (CashHandler)FindObjectOfType(typeof(CashHandler));
        account = (Account)FindObjectOfType(typeof(Account));

        moneyInfo.text = account.GetPlayerMoney().ToString() + "\n" + totalCost.ToString() + "\n" + (account.GetPlayerMoney() - totalCost).ToString();

        if (tankUpgradeStats == null)
            tankUpgradeStats = GetComponentInChildren<TankUpgradeStats>();

        if (garageManager == null)
            garageManager = (GarageManager)FindObjectOfType(typeof(GarageManager));

        // With no GarageManager found, selected keeps its prior value, which the calls below
        // dereference.
        if (garageManager != null)
            selected = garageManager.Selected;

        // Icons read their prices from costInfos, so the table must be filled before the grid is
        // built.
        SetCostValues();
        InitializeUpgradeButtons();
        CheckUnlocking();

        tankUpgradeStats.Initialize();
        tankUpgradeStats.SetValues(selected.Tank);
    }

    private void OnEnable()
    {
        if (upgradeInfos.Count == 0) //ONLY when awake, can't Initialize because garagemanager doesnt awake when changing screen!
            return;

        //initialize everything when enabling, means user hit en exit button
        totalCost = 0;
        // Re-showing the screen drops any unconfirmed selection: totalCost, the confirm button and
        // every icon's state are reset.
        ConfirmButton.GetComponent<BoxCollider>().enabled = false;

        moneyInfo.text = account.GetPlayerMoney().ToString() + "\n" + totalCost.ToString() + "\n" + (account.GetPlayerMoney() - totalCost).ToString();

        #region reset upgrades states
        if (upgradeInfos.Count != 0)
        {
            int ownedLevels = 0;

            // Rebuilds Confirmed from the tank's owned counts in the same row order as
            // InitializeUpgradeButtons, so a tank set while the screen was hidden shows its own
            // levels.
            for (int i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 0:
                        ownedLevels = selected.Tank.ArmorUpgrade;
                        break;
                    case 1:
                        ownedLevels = selected.Tank.SpeedUpgrade;
                        break;
                    case 2:
                        ownedLevels = selected.Tank.DamageUpgrade;
                        break;
                    case 3:
                        ownedLevels = selected.Tank.FireRateUpgrade;
                        break;
                    case 4:
                        ownedLevels = selected.Tank.MobilityUpgrade;
                        break;
                }

                for (int j = 0; j < 5; j++)
                {
                    int index = j + (i * 5);
                    int tempvalue = j;

                    if (j < ownedLevels)
                    {
                        upgradeInfos[index].Selected = false;
                        upgradeInfos[index].Confirmed = true;
                    }
                    else
                    {
                        upgradeInfos[index].Selected = false;
                        upgradeInfos[index].Confirmed = false;

                        //before this tank was a locked tank, lets not disable it
                        upgradeInfos[index].GetComponent<BoxCollider>().enabled = true;
                    }

                    // Prices are reassigned because the selected tank, and so its costInfos entry,
                    // may differ from the one the grid was built for.
                    upgradeInfos[index].Cost = costInfos[selected.Tank.ID].Cost(j);
                }
                
            }

            tankUpgradeStats.SetValues(selected.Tank);
        }

        for (int i = 0; i < upgradeInfos.Count; i++)
        {
            upgradeInfos[i].UpdateState();
        }
        #endregion

        CheckUnlocking();
    }
    
    /// <summary>
    /// Creates the 25 icons row by row, placing level j at x = j * sizeX and row i at y = -i *
    /// sizeY so rows run downward; names look like "Speed3".
    /// </summary>
    private void InitializeUpgradeButtons()
    {
        sizeX = upgradesArea.localScale.x / 5;
        sizeY = upgradesArea.localScale.y / 5;

        string type = string.Empty;
        int ownedLevels = 0;

        for (int i = 0; i < 5; i++)
        {
            switch (i)
            {
                case 0:
                    type = "Armor";
                    ownedLevels = selected.Tank.ArmorUpgrade;
                    break;
                case 1:
                    type = "Speed";
                    ownedLevels = selected.Tank.SpeedUpgrade;
                    break;
                case 2:
                    type = "FireDamage";
                    ownedLevels = selected.Tank.DamageUpgrade;
                    break;
                case 3:
                    type = "ReloadSpeed";
                    ownedLevels = selected.Tank.FireRateUpgrade;
                    break;
                case 4:
                    type = "Mobility";
                    ownedLevels = selected.Tank.MobilityUpgrade;
                    break;
            }

            for (int j = 0; j < 5; j++)
            {
                GameObject icon = GameObject.Instantiate(upgradeIconInstance, Vector3.zero, Quaternion.identity) as GameObject;
                icon.transform.parent = upgradesParent;
                icon.transform.localScale = Vector3.one;
                icon.transform.localPosition = new Vector3(j * sizeX, i * -sizeY, 0);

                upgradeInfos.Add(icon.GetComponent<UpgradeInfo>());
                int index = upgradeInfos.Count - 1;

                icon.name = type + (j + 1).ToString();
                upgradeInfos[index].UpgradeType = type;
                upgradeInfos[index].Cost = costInfos[selected.Tank.ID].Cost(j);
                upgradeInfos[index].UpgradeNumber = j + 1;

                if ((j - 1) >= 0)
                {
                    // Each level requires the previous icon in its row; level 1 has none.
                    upgradeInfos[index].RequiredUpgrade = upgradeInfos[index - 1];
                }
                else
                {
                    upgradeInfos[upgradeInfos.Count - 1].RequiredUpgrade = null;
                }

                if (j < ownedLevels)
                {
                    upgradeInfos[index].Selected = false;
                    upgradeInfos[index].Confirmed = true;
                }
                else
                {
                    upgradeInfos[index].Selected = false;
                    upgradeInfos[index].Confirmed = false;
                }

                upgradeInfos[index].UpdateState();
            }
        }

        // The template is hidden only after the loop, because each clone takes the template's
        // active state when instantiated.
        upgradeIconInstance.SetActive(false);
    }

    #region UpgradeCost
    /// <summary>
    /// Price list for one tank: Cost(j) returns the price of level j + 1, valid for j from 0 to 4
    /// with the five-entry arrays above, and the class keeps the passed array itself rather than a
    /// copy.
    /// </summary>
    private class UpgradeCost
    {
        private int[] costs;

        public UpgradeCost(int[] _values)
        {
            costs = _values;
        }

        public int Cost(int _number)
        {
            return costs[_number];
        }
    }
    #endregion
}
