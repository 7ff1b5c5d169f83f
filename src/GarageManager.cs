/*
 * Runs the garage screen. It builds a scrolling row of tank icons, keeps one icon selected, shows
 * a 3D model of the selected tank, and decides whether that tank can be bought, upgraded or taken
 * into a level. Initialize finds the Account, CashHandler and UI helpers. It then builds the icons
 * either from the account's online tank data or from the singleplayerTanks prefab names, and
 * selects the icon matching account.selectedTank. SelectTank stores the choice in the account and
 * swaps the model through ChangeViewModel, which ends in CheckTankState setting the buy and
 * upgrade buttons and availableTank. Buying refreshes the owned tanks from the account and
 * re-sorts tankInfos into owned, buyable and locked groups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GarageManager : MonoBehaviour
{
    /// <summary>
    /// Model last created by ChangeViewModel; ChangeSkinID reskins this object.
    /// </summary>
    public GameObject selectedModel;
    /// <summary>
    /// Written only by CheckTankState; OpenLevelSelectScreen reads it to allow or refuse leaving
    /// the garage.
    /// </summary>
    private bool availableTank = false;

    /// <summary>
    /// Template icon cloned once per tank; it is activated only while a list is built, so the
    /// clones start active.
    /// </summary>
    public GameObject tankIconInstance;
    public Transform iconsParent;
    public Transform iconsArea;
    /// <summary>
    /// Horizontal spacing between icons, one fifth of iconsArea's x scale, so five icons fill the
    /// visible area.
    /// </summary>
    private float sizeX;
    /// <summary>
    /// Model currently on display; ChangeViewModel copies its rotation onto the new model, then
    /// destroys it.
    /// </summary>
    public GameObject tankViewInstance;
    public Transform tankViewParent;
    public Transform tankViewArea;

    public GameObject upgradeButton;
    public GameObject buyButton;
    /// <summary>
    /// Its bounds place tankViewParent on the first Initialize; ChangeViewModel reassigns it from
    /// the child named "turret".
    /// </summary>
    public Renderer tankViewInstanceTurret;
    public Renderer tankViewInstanceBody;
    public UILabel unlockInformation;
    public UISlicedSprite unlockMessage;
    public MessageFade warningMessage;

    public UICenterItem centerItems;
    public UICenterOnChild centerOnChild;

    public TankStats tankStats;
    public UpgradeManager upgradeManager;

    private Account account;
    private CashHandler cashHandler;

    public UIDraggablePanel draggablePanel;

    public ScreenSwitchTrigger swtToLevelSelect;

    /// <summary>
    /// Guards the one-time view offset in Initialize, which adds to the current x and would move
    /// the view again on every call.
    /// </summary>
    public bool firstInitializeDone = false;

    public GameObject ShopButton;

    //TANK SKINS

    public Material[] skins;

    public GameObject previousSkinButton;
    /// <summary>
    /// Index into account.skins for the displayed model; ChangeViewModel resets it to 0 for every
    /// new model.
    /// </summary>
    public int skinID;

    /// <summary>
    /// Full online tank catalogue from the account; ShowMessages indexes it with RequiredTank - 1.
    /// </summary>
    private List<Tank> allTanks = new List<Tank>();
    /// <summary>
    /// Tanks the account reports as owned; a name match against this list is what counts as owned
    /// in SortTanks and the list builders.
    /// </summary>
    private List<Tank> yourTanks = new List<Tank>();
    /// <summary>
    /// Icon components in display order; SortTanks reorders them and re-derives each position from
    /// its index.
    /// </summary>
    private List<TankInfo> tankInfos = new List<TankInfo>();
    /// <summary>
    /// Highlighted icon; SelectTank compares it by reference to tell a repeat click from a new
    /// choice.
    /// </summary>
    private TankInfo selected = new TankInfo();

    /// <summary>
    /// Prefab names loaded through Resources in singleplayer; they are also the only names accepted
    /// there for account.selectedTank.
    /// </summary>
    public List<string> singleplayerTanks = new List<string>();

    //multiple tanks were shown ?
    public bool tanksInitialized = false;

    public List<TankInfo> TankInfos
    {
        get { return this.tankInfos; }
    }

    public TankInfo Selected
    {
        get { return this.selected; }
        set { selected = value; }
    }

    public bool AvailableTank
    {
        get { return this.availableTank; }
    }

    /// <summary>
    /// Clicking the already selected icon only refreshes the unlock notice. Any other icon takes
    /// over the highlight, is written to the account and rebuilds the model and stats, and in
    /// online mode becomes the UpgradeManager's selection.
    /// </summary>
    public void SelectTank(GameObject iconButton)
    {
        if (selected != null)
        {
            if (selected != iconButton.GetComponent<TankInfo>())
            {
                selected.light.enabled = false;
            }
            else
            {
                ShowMessages();
                return;
            }
        }
        selected = iconButton.GetComponent<TankInfo>();
        selected.light.enabled = true;

        // The account receives name and class before ChangeViewModel runs, so both are already set
        // when CheckTankState reads the account.
        account.SetTankName(this.Selected.Tank.TankName);
        account.SetTankType(this.Selected.Tank.ClassType);
        ChangeViewModel();

        tankStats.FillLabels(selected.Tank);

        if (!account.GetSinglePlayer())
            upgradeManager.Selected = selected;

        ShowMessages();
        SoundManager.GetSoundManager().Play2DSound("Menu_ButtonClick01", 1, 1, false, false);
    }

    /// <summary>
    /// The unlock notice appears only for tanks that are locked and not buyable, meaning the
    /// required tank still needs upgrades. Both widgets change alpha as well as enabled state, so a
    /// hidden notice is also fully transparent.
    /// </summary>
    private void ShowMessages()
    {
        warningMessage.Disable();

        if (selected.locked && !selected.buy)
        {
            unlockMessage.enabled = true;
            unlockInformation.enabled = true;
            Color infoColor = unlockInformation.color;
            Color messageColor = unlockMessage.color;
            unlockInformation.color = new Color(infoColor.r, infoColor.g, infoColor.b, 1);
            unlockMessage.color = new Color(messageColor.r, messageColor.g, messageColor.b, 1);
            // RequiredTank is used as a 1-based position in allTanks: a RequiredTank of 3 names
            // the tier and class of allTanks[2].
            unlockInformation.text = "You need to upgrade\nTier " + allTanks[selected.Tank.RequiredTank - 1].Tier + " " + allTanks[selected.Tank.RequiredTank - 1].ClassType;
        }
        else
        {
            Color infoColor = unlockInformation.color;
            Color messageColor = unlockMessage.color;
            unlockInformation.color = new Color(infoColor.r, infoColor.g, infoColor.b, 0);
            unlockMessage.color = new Color(messageColor.r, messageColor.g, messageColor.b, 0);
            unlockMessage.enabled = false;
            unlockInformation.enabled = false;
        }
    }

    /// <summary>
    /// Proceeds only when cash covers the cost and the account confirms the purchase. For example,
    /// money 500 and cost 500 gives 0, which passes.
    /// </summary>
    public void BuySelectedTank()
    {

        if (cashHandler.money - selected.Tank.Cost >= 0)
        {
            if (account.BuyTank(selected.Tank.TankName))
            {
                // Runs first because it may swap selected for the icon that holds the refreshed
                // Tank data; the flags below must land on that icon.
                selected = UpdateYourTanksInfo(selected);
                selected.Buy = false;
                selected.Locked = false;
                selected.UpdateState();
                // Rebuilding the model reruns CheckTankState, which now shows the upgrade button
                // and sets availableTank.
                ChangeViewModel();
                account.GetMoney();
                cashHandler.UpdateCash();

                Color infoColor = unlockInformation.color;
                Color messageColor = unlockMessage.color;
                unlockInformation.color = new Color(infoColor.r, infoColor.g, infoColor.b, 0);
                unlockMessage.color = new Color(messageColor.r, messageColor.g, messageColor.b, 0);
                unlockMessage.enabled = false;
                unlockInformation.enabled = false;
                // The bought tank is now in yourTanks, so sorting moves its icon into the owned
                // group at the front.
                SortTanks();
                SoundManager.GetSoundManager().Play2DSound("Menu_ItemBought", 1, 1, false, false);
            }
        }

    }

    public void OpenLevelSelectScreen()
    {
        // availableTank reflects the last CheckTankState, i.e. the currently displayed tank.
        if (availableTank)
        {
            swtToLevelSelect.SetScreen();
            swtToLevelSelect.Activate();
            SoundManager.GetSoundManager().Play2DSound("menu_button_choose", 1, 1, false, false);
        }
        else
        {
            SoundManager.GetSoundManager().Play2DSound("Menu_Denied", 1, 1, false, false);

            warningMessage.messageLabel.text = "The selected tank\nis not available yet";
            warningMessage.ShowMessage();
        }
    }

    /// <summary>
    /// Re-reads the owned tanks and copies each one, with its Upgrade count, onto the icon of the
    /// same name. If the selected tank is among them, selected switches to that icon and is
    /// returned; otherwise the argument comes back unchanged.
    /// </summary>
    public TankInfo UpdateYourTanksInfo(TankInfo _selected)
    {
        account.GetUserTanks();
        yourTanks = account.GetUserTanksInfo();
        for (int i = 0; i < tankInfos.Count; i++)
        {
            for (int j = 0; j < yourTanks.Count; j++)
            {
                if (yourTanks[j].TankName == tankInfos[i].Tank.TankName)
                {
                    tankInfos[i].Tank = yourTanks[j];
                    tankInfos[i].UpgradeCount = yourTanks[j].Upgrade;
                    tankInfos[i].UpdateLabels();
                    if (selected.Tank.TankName == yourTanks[j].TankName)
                    {
                        selected = tankInfos[i];
                        _selected = selected;
                    }
                }
            }
        }
        tankStats.FillLabels(selected.Tank);
        return _selected;
    }

    /// <summary>
    /// Safe to call repeatedly: references are looked up only when missing, and the online list is
    /// built only once until singleplayer or a locker purchase resets tanksInitialized.
    /// </summary>
    public void Initialize()
    {
        if (ShopButton == null)
        {
            ShopButton = GameObject.Find("ShopButton");
        }

        //correct the tank position - otherwise the first tank will appear in the left
        if (!firstInitializeDone)
        {
            firstInitializeDone = true;
            // Shifts x right by half the view area's width, puts y at minus the turret's top bound
            // times 100, and fixes z at 600.
            if (tankViewInstanceTurret != null)
                tankViewParent.localPosition = new Vector3(tankViewParent.localPosition.x + tankViewArea.localScale.x / 2, -tankViewInstanceTurret.bounds.max.y * 100, 600);
        }

        if (cashHandler == null)
        {
            cashHandler = (CashHandler)FindObjectOfType(typeof(CashHandler));
        }
        // Refreshes the cash display as soon as a CashHandler is known.
        if (cashHandler != null)
        {
            cashHandler.UpdateCash();
        }

        if (account == null)
        {
            account = (Account)FindObjectOfType(typeof(Account));
        }

        if (cashHandler == null)
        {
            cashHandler = (CashHandler)FindObjectOfType(typeof(CashHandler));
        }

        if (draggablePanel == null)
        {
            draggablePanel = GetComponentInChildren<UIDraggablePanel>();
        }

        if (upgradeManager == null)
        {
            upgradeManager = (UpgradeManager)GameObject.FindObjectOfType(typeof(UpgradeManager));
        }

        if (account != null)
        {
            ShopButton.SetActive(true);
            ShopButton.SetActive(true);
            if (!account.GetSinglePlayer())
            {
                if (!tanksInitialized)
                {
                    // Catalogue, class data and owned tanks are all fetched before
                    // InitializeMultiplayerList, which needs both allTanks and yourTanks filled.
                    account.GetClassIncrements();
                    account.GetTanks();

                    allTanks = account.GetTankInfo();
                    account.GetUserTanks();
                    yourTanks = account.GetUserTanksInfo();
                    InitializeMultiplayerList();

                    // An empty stored selection falls back to "MKVI".
                    if (account.selectedTank == string.Empty)
                    {
                        account.selectedTank = "MKVI";
                    }
                    // Puts owned tanks first before the list counts as initialized.
                    SortTanks();
                    tanksInitialized = true;


                }
                draggablePanel.enabled = true;
            }
            else
            {
                // Cleared so the online list is rebuilt the next time Initialize runs outside
                // singleplayer.
                tanksInitialized = false;

                if (ShopButton != null)
                {
                    ShopButton.SetActive(false);
                }
                draggablePanel.enabled = false;

                // Unlike the online list, the singleplayer list is rebuilt on every Initialize.
                InitializeSingleplayerList();

                bool isSingleplayerTank = false;
                // A stored selection that is not a singleplayer tank is replaced with "T-70".
                for (int i = 0; i < singleplayerTanks.Count; i++)
                {
                    if (singleplayerTanks[i] == account.selectedTank)
                    {
                        isSingleplayerTank = true;
                    }
                }
                
                if (!isSingleplayerTank)
                {
                    account.selectedTank = "T-70";
                }
            }
            // Selects each icon whose name matches the stored selection; if none matches, the
            // current selection stays.
            for (int i = 0; i < tankInfos.Count; i++)
            {
                if (tankInfos[i].Tank.TankName == account.selectedTank)
                {
                    SelectTank(tankInfos[i].gameObject);
                }
            }
        }
    }


    private void Update()
    {
    }

    /// <summary>
    /// Refreshes cash on enable; online with no list yet, account.GetMoney runs before the display
    /// update. Initialize runs here only once icons exist, so the very first list comes from a
    /// direct Initialize call.
    /// </summary>
    private void OnEnable()
    {
        if (cashHandler == null)
        {
            cashHandler = (CashHandler)GameObject.FindObjectOfType(typeof(CashHandler));
        }
        if (account == null)
        {
            account = (Account)GameObject.FindObjectOfType(typeof(Account));
        }
        if (cashHandler != null && account != null)
        {
            if (!account.GetSinglePlayer())
            {
                if (tanksInitialized)
                {
                    cashHandler.UpdateCash();
                }
                else
                {
                    account.GetMoney();
                    cashHandler.UpdateCash();
                }           
            }
            else
            {
                cashHandler.UpdateCash();
            }
        }
        if(tankInfos.Count != 0)
        {
            if (account != null)
            {
                Initialize();
            }
        }
    }

    private void UpdateInfos()
    {
    }

    /// <summary>
    /// Initializes the list for multiplayer mode
    /// </summary>
    private void InitializeMultiplayerList()
    {
        if (tankInfos.Count != 0)
        {
            for (int i = 0; i < tankInfos.Count; i++)
            {
                Destroy(tankInfos[i].gameObject);
            }
            tankInfos.Clear();
        }

        sizeX = iconsArea.localScale.x / 5;
        centerItems.SizeX = sizeX;
        // Count of icons beyond the five visible ones: 12 tanks give 7.
        centerItems.ItemCount = allTanks.Count - 5;


        tankIconInstance.SetActive(true);
        for (int i = 0; i < allTanks.Count; i++)
        {
            GameObject icon = (GameObject)Instantiate(tankIconInstance, Vector3.zero, Quaternion.identity);
            icon.transform.parent = iconsParent;
            icon.transform.localScale = Vector3.one;
            // Icons line up at i * sizeX, with z -2 placing them in front of the row background.
            icon.transform.localPosition = Vector3.zero + new Vector3(i * sizeX, 0, -2);
            tankInfos.Add(icon.GetComponent<TankInfo>());
            Tank tank = allTanks[i];
            BoxCollider boxcol = icon.GetComponent<BoxCollider>();
            // The click collider is sized and centred on the icon's background sprite.
            boxcol.size = tankInfos[i].background.transform.localScale;
            boxcol.center = tankInfos[i].background.transform.localPosition;
            tankInfos[i].light.enabled = false;

            bool tankFound = false;
            for (int j = 0; j < yourTanks.Count; j++)
            {
                if (yourTanks[j].TankName == tank.TankName)
                {
                    tankInfos[i].Tank = yourTanks[j];
                    tank = yourTanks[j];
                    tankFound = true;
                    break;
                }
            }

            if (!tankFound)
            {
                tankInfos[i].Tank = tank;
            }
            icon.gameObject.name = tank.TankName;
            int upgradeCount = 0;

            upgradeCount += tank.ArmorUpgrade;
            upgradeCount += tank.DamageUpgrade;
            upgradeCount += tank.SpeedUpgrade;
            upgradeCount += tank.FireRateUpgrade;
            upgradeCount += tank.MobilityUpgrade;

            tankInfos[i].UpgradeCount = upgradeCount;
            tankInfos[i].UpdateLabels();
        }

        bool unlocked;

        for (int i = 0; i < tankInfos.Count; i++)
        {
            unlocked = false;

            TankInfo info = tankInfos[i];

            //initialize first tanks in the tree
            if (info.Tank.ClassType == "Light Tank" && info.Tank.Tier == 1)
            {
                // The tier 1 light tank becomes the icon the scroll view centres on.
                centerOnChild.mCenteredObject = tankInfos[i].gameObject;
                centerOnChild.recenterOnUpdate = true;

                unlocked = true;
                info.Locked = false;
                info.Buy = false;
                tankInfos[i] = info;

            }
            else if (info.Tank.ClassType == "Medium Tank" && info.Tank.Tier == 1)
            {
                unlocked = true;
                info.Locked = false;
                info.Buy = false;
                tankInfos[i] = info;
            }
            else
            {
                //check if player got the tank
                for (int j = 0; j < yourTanks.Count; j++)
                {
                    if (info.Tank.TankName == yourTanks[j].TankName)
                    {
                        unlocked = true;
                        info.Locked = false;
                        info.Buy = false;
                        tankInfos[i] = info;
                        break;
                    }
                }
            }

            //if player got not the tank check if the required tank is checked
            if (!unlocked)
            {
                for (int j = 0; j < tankInfos.Count; j++)
                {
                    if (i.Equals(j))
                    {
                        continue;
                    }

                    TankInfo otherInfo = tankInfos[j];

                    if (info.Tank.RequiredTank == otherInfo.Tank.ID)
                    {
                        // The required tank needs at least 15 upgrades in total: 3 points in each
                        // of five fields make 15, which marks this tank locked but buyable; 14
                        // leaves it locked only.
                        if (otherInfo.UpgradeCount >= 15)
                        {
                            info.Locked = true;
                            info.Buy = true;
                            tankInfos[i] = info;
                            break;
                        }
                        else
                        {
                            info.Locked = true;
                            info.Buy = false;
                            tankInfos[i] = info;
                            break;
                        }
                    }
                }
            }
        }
        // UpdateState runs only after every flag is set, so icons show their final state.
        tankIconInstance.SetActive(false);
        for (int i = 0; i < tankInfos.Count; i++)
        {
            tankInfos[i].UpdateState();
        }
    }

    /// <summary>
    /// "skinButton0" maps to 0 and "skinButton1" to 1; any other name gives -1. Pressing the skin
    /// already in use returns early. For example, skinID 0 followed by a press of skinButton1
    /// applies skin 1 to selectedModel.
    /// </summary>
    private void ChangeSkinID(GameObject skinButton)
    {
        Debug.Log("YEAH");
        int newSkinID = -1;
        string buttonName = skinButton.name;

        if (buttonName == "skinButton0")
            newSkinID = 0;
        else if (buttonName == "skinButton1")
            newSkinID = 1;

        if (newSkinID != skinID)
        {
            skinID = newSkinID;
        }
        else
        {
            return;
        }

        if (selectedModel != null)
        {
            MeshRenderer[] renderers = selectedModel.GetComponentsInChildren<MeshRenderer>();
            
            ChangeSkin(renderers, skinID);
        }
    }

    /// <summary>
    /// Every renderer except the four track renderers, matched by exact name, gets
    /// account.skins[id], and the account records id as its skinId. With no Account found, nothing
    /// changes.
    /// </summary>
    private void ChangeSkin(MeshRenderer[] renderers, int id)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            //do not change the tank track texture
            if (renderers[i].name != "Lefttrack" && renderers[i].name != "Righttrack" && renderers[i].name != "LefttrackLOD" && renderers[i].name != "RighttrackLOD")
            {
                if (account == null)
                {
                    account = (Account)FindObjectOfType(typeof(Account));
                }
                if (account != null)
                {                    
                    renderers[i].material = account.skins[id];
                    account.skinId = id;
                }
            }
        }
    }

    /// <summary>
    /// Initializes the list for singleplayer mode
    /// </summary>
    private void InitializeSingleplayerList()
    {
        if (tankInfos.Count != 0)
        {
            for (int i = 0; i < tankInfos.Count; i++)
            {
                Destroy(tankInfos[i].gameObject);
            }
            tankInfos.Clear();
        }

        sizeX = iconsArea.localScale.x / 5;
        centerItems.SizeX = sizeX;
        // Uses allTanks, not singleplayerTanks, for the scroll item count.
        centerItems.ItemCount = allTanks.Count - 5;

        Tank tank = null;

        tankIconInstance.SetActive(true);
        
        //instantiate the tanks
        for (int i = 0; i < singleplayerTanks.Count; i++)
        {
            GameObject tankObject = (GameObject)Instantiate(Resources.Load(singleplayerTanks[i]), Vector3.zero, Quaternion.identity);
            tank = tankObject.GetComponent<Tank>();
            Destroy(tankObject);


            GameObject icon = (GameObject)Instantiate(tankIconInstance, Vector3.zero, Quaternion.identity);
            icon.transform.parent = iconsParent;
            icon.transform.localScale = Vector3.one;
            icon.transform.localPosition = Vector3.zero + new Vector3(i * sizeX, 0, -2);
            tankInfos.Add(icon.GetComponent<TankInfo>());
            tankInfos[i].Tank = tank;
            BoxCollider boxcol = icon.GetComponent<BoxCollider>();
            boxcol.size = tankInfos[i].background.transform.localScale;
            boxcol.center = tankInfos[i].background.transform.localPosition;
            tankInfos[i].light.enabled = false;
            tank.TankName = singleplayerTanks[i];
            tank.Tier = 3;
            icon.gameObject.name = tank.TankName;
            tankInfos[i].Buy = false;
            tankInfos[i].Locked = false;
            tankInfos[i].UpdateLabels();
            tankInfos[i].UpdateState();
        }
        tankIconInstance.SetActive(false);
    }

    /// <summary>
    /// Splits the icons into owned (name in yourTanks), buyable (Buy set) and the rest, then sorts
    /// each group by ascending Tank.ID and concatenates them. For example, owned IDs 4 and 1,
    /// buyable ID 6, and locked IDs 9 and 7 give the order 1, 4, 6, 7, 9.
    /// </summary>
    public void SortTanks()
    {
        //sort list for yours, not bought and locked tanks
        List<TankInfo> yours = new List<TankInfo>();
        List<TankInfo> notBoughts = new List<TankInfo>();
        List<TankInfo> lockeds = new List<TankInfo>();

        for (int i = 0; i < tankInfos.Count; i++)
        {
            bool owned = false;
            for (int j = 0; j < yourTanks.Count; j++)
            {
                if (tankInfos[i].Tank.TankName == yourTanks[j].TankName)
                {
                    yours.Add(tankInfos[i]);
                    owned = true;
                    break;
                }
            }
            if (!owned)
            {
                if (tankInfos[i].Buy)
                {
                    notBoughts.Add(tankInfos[i]);
                }
                else
                {
                    lockeds.Add(tankInfos[i]);
                }
            }
        }

        yours.Sort(CompareListByID);
        notBoughts.Sort(CompareListByID);
        lockeds.Sort(CompareListByID);

        tankInfos.Clear();
        for (int i = 0; i < yours.Count; i++)
        {
            tankInfos.Add(yours[i]);
        }
        for (int i = 0; i < notBoughts.Count; i++)
        {
            tankInfos.Add(notBoughts[i]);
        }
        for (int i = 0; i < lockeds.Count; i++)
        {
            tankInfos.Add(lockeds[i]);
        }

        for (int i = 0; i < tankInfos.Count; i++)
        {
            // Positions follow the new order, using the same spacing as the list builders.
            tankInfos[i].gameObject.transform.localPosition = new Vector3(i * sizeX, 0, -2);
        }
    }

    /// <summary>
    /// Loads the prefab named after the selected tank, applies skin 0, and records the body and
    /// turret renderers. It scales, places and layers the model, replaces the old view model, then
    /// lets CheckTankState recolour the new one.
    /// </summary>
    private void ChangeViewModel()
    {
        GameObject prefab = (GameObject)Resources.Load(selected.Tank.TankName);
        GameObject model = (GameObject)Instantiate(prefab);

        selectedModel = model;

        MeshRenderer[] renderers = model.GetComponentsInChildren<MeshRenderer>();

        skinID = 0;
        ChangeSkin(renderers, 0);

        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].gameObject.name == "body")
            {
                tankViewInstanceBody = renderers[i].renderer;
            }
            if (renderers[i].gameObject.name == "turret")
            {
                tankViewInstanceTurret = renderers[i].renderer;
            }
        }

        //set same scale for every tank
        model.transform.parent = tankViewParent;
        
        Tank tank = model.GetComponent<Tank>();
        
        
        float scaleFactor = 1;

        // Class types not listed keep the factor 1.
        switch (tank.ClassType)
        {
            case "Light Tank":
                scaleFactor = 1;
                break;
            case "Medium Tank":
                scaleFactor = 0.9f;
                break;
            case "Heavy Tank":
                scaleFactor = 0.9f;
                break;
            case "Artillery Tank":
                scaleFactor = 0.9f;
                break;
        }

        // Light tanks get 100 * (1 / 1.3), about 76.9; the other listed classes get 100 * (0.9 /
        // 1.3), about 69.2.
        float scale = 100 * (scaleFactor / 1.3f);

        model.transform.localScale = new Vector3(scale, scale, scale);
        model.transform.position = tankViewParent.position;
        // The rotation must be copied before the old instance is destroyed on the next line.
        model.transform.rotation = tankViewInstance.transform.rotation;
        Destroy(tankViewInstance);
        tankViewInstance = model;
        tankViewInstance.gameObject.name = tank.TankName;
        SetLayerRecursively(tankViewInstance, LayerMask.NameToLayer("Tank"));

        // Runs last so the grayscale or black shaders apply to the new model, not the destroyed
        // one.
        CheckTankState();
    }

    /// <summary>
    /// Buy is tested before Locked, so a tank with both flags set counts as buyable. In
    /// singleplayer both buttons stay hidden and only fully open tanks are available.
    /// </summary>
    private void CheckTankState()
    {
        Account acc = (Account)FindObjectOfType(typeof(Account));
        if (acc != null)
        {
            if (!acc.GetSinglePlayer())
            {
                if (selected.Buy) // locked and not bought tank?
                {
                    upgradeButton.SetActive(false);
                    buyButton.SetActive(true);
                    availableTank = false;
                    SetTankMaterialsToGrayScale();
                }
                else if (!selected.Locked) // unlocked tank?
                {
                    upgradeButton.SetActive(true);
                    buyButton.SetActive(false);
                    availableTank = true;
                }
                else // locked with @upgrades
                {
                    upgradeButton.SetActive(false);
                    buyButton.SetActive(false);
                    availableTank = false;
                    SetTankMaterialsToBlack();
                }
            }
            else // in singleplayer every locked tank is black
            {
                upgradeButton.SetActive(false);
                buyButton.SetActive(false);
                availableTank = true;
                if (selected.Buy) // locked and not bought tank?
                {
                    availableTank = false;
                    SetTankMaterialsToBlack();
                }
                else if (!selected.Locked) // unlocked tank?
                {
                    availableTank = true;
                }
                else // locked with @upgrades
                {
                    availableTank = false;
                    SetTankMaterialsToBlack();
                }
            }
        }
    }

    /// <summary>
    /// Tracks named exactly "Lefttrack" or "Righttrack" get the transparent grayscale shader; every
    /// other renderer gets the plain grayscale one.
    /// </summary>
    private void SetTankMaterialsToGrayScale()
    {
        MeshRenderer[] renderers = tankViewInstance.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            switch (renderers[i].gameObject.name)
            {
                case "Lefttrack":
                    renderers[i].material.shader = Shader.Find("Custom/GrayScale_Transparent");
                    break;
                case "Righttrack":
                    renderers[i].material.shader = Shader.Find("Custom/GrayScale_Transparent");
                    break;
                default:
                    renderers[i].material.shader = Shader.Find("Custom/GreyScale");
                    break;
            }
        }
    }

    /// <summary>
    /// Unlike the grayscale path, tracks are blackened too.
    /// </summary>
    private void SetTankMaterialsToBlack()
    {
        MeshRenderer[] renderers = tankViewInstance.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.shader = Shader.Find("Diffuse2");
            renderers[i].material.color = Color.black;
        }
    }

    /// <summary>
    /// Walks the hierarchy depth-first, giving the object and every descendant the same layer; a
    /// null object ends that branch.
    /// </summary>
    public static void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Ascending order by Tank.ID, used for each group in SortTanks.
    /// </summary>
    private static int CompareListByID(TankInfo a, TankInfo b)
    {
        return a.Tank.ID.CompareTo(b.Tank.ID);
    }
}
