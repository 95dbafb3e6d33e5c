/*
 * Builds and updates the ability button bar for one player controller. Start fills lookup tables
 * from ability type to prefab button and to normal and cooldown sprites, and these must be filled
 * before SpawnButtons, SpawnEnemyButtons or SpawnHiddenEnemyButton run. The spawn methods clone
 * prefabs under this object, place them in a column, and record each clone and an inactive
 * cooldown overlay by ability. UpdateAbilityCooldownsVisual uses those records to show the turns
 * remaining, and AbilityReadyEffect briefly flashes buttons that are ready. Clicks on the buttons
 * made by SpawnButtons are sent as RPCs to the master client.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AbilitiesUI : MonoBehaviour {

    public PlayerController thisPlayerController;

    public Button rookBishopSwapButton;
    public Button canonDefenderButton;
    public Button fortifyButton;
    public Button doubleMoveButton;
    public Button stonePiecesButton;
    public Button sacrificeButton;

    public Button blueHiddenAbility;
    public Button redHiddenAbility;

    public GameObject sacrificeUI;

    public GameObject specialAbilitiesManager; //the parent for all spawned buttons that need to be sent as an RPC for every client.

    public GameObject cd_overlay;

    public Sprite rookBishopSwapCDIcon;
    public Sprite canonDefenderCDIcon;
    public Sprite fortifyCDIcon;
    public Sprite doubleMoveCDIcon;
    public Sprite sacrificeCDIcon;
    public Sprite stonePiecesCDIcon;

    public Sprite rookBishopSwapIcon;
    public Sprite canonDefenderIcon;
    public Sprite fortifyIcon;
    public Sprite doubleMoveIcon;
    public Sprite sacrificeIcon;
    public Sprite stonePiecesIcon;

    /// <summary>
    /// These hold the most recently spawned clones; each spawn method overwrites them, so they only
    /// refer to the latest batch.
    /// </summary>
    Button theAbilityButton1, theAbilityButton2, theHiddenAbilityButton;
    /// <summary>
    /// Prefab button per AbilityType, filled in Start; the spawn methods clone from these and never
    /// show the prefabs themselves.
    /// </summary>
    Hashtable ability_button = new Hashtable();
    Hashtable ability_normalSprite = new Hashtable(); //default sprites
    Hashtable ability_cdSprite = new Hashtable();  //cooldown sprites
    /// <summary>
    /// Spawned clone per AbilityType, plus the string key "hidden" for an enemy hidden ability that
    /// is not yet revealed. Hashtable.Add throws on a repeated key, so each ability can be spawned
    /// only once on this object.
    /// </summary>
    Hashtable ability_spawnedButton = new Hashtable();
    /// <summary>
    /// Cooldown overlay per AbilityType; UpdateAbilityCooldownsVisual finds overlays here.
    /// </summary>
    Hashtable ability_cdOverlay = new Hashtable();
    IEnumerator coroutine;

    void Start () {
        // Expects this UI to be a child of the object that carries the PlayerController.
        thisPlayerController = transform.parent.gameObject.GetComponent<PlayerController>();

        specialAbilitiesManager = GameObject.Find("SpecialAbilitiesManager");

        // All three tables share the same six keys. A picked ability missing from them gives a
        // null lookup in the spawn methods.
        ability_button.Add(AbilityType.ROOKBISHOPSWAP, rookBishopSwapButton);
        ability_button.Add(AbilityType.CANONDEFENDER, canonDefenderButton);
        ability_button.Add(AbilityType.FORTIFY, fortifyButton);
        ability_button.Add(AbilityType.DOUBLEMOVE, doubleMoveButton);
        ability_button.Add(AbilityType.SACRIFICE, sacrificeButton);
        ability_button.Add(AbilityType.STONEPIECES, stonePiecesButton);

        ability_cdSprite.Add(AbilityType.ROOKBISHOPSWAP, rookBishopSwapCDIcon);
        ability_cdSprite.Add(AbilityType.CANONDEFENDER, canonDefenderCDIcon);
        ability_cdSprite.Add(AbilityType.FORTIFY, fortifyCDIcon);
        ability_cdSprite.Add(AbilityType.DOUBLEMOVE, doubleMoveCDIcon);
        ability_cdSprite.Add(AbilityType.SACRIFICE, sacrificeCDIcon);
        ability_cdSprite.Add(AbilityType.STONEPIECES, stonePiecesCDIcon);

        ability_normalSprite.Add(AbilityType.ROOKBISHOPSWAP, rookBishopSwapIcon);
        ability_normalSprite.Add(AbilityType.CANONDEFENDER, canonDefenderIcon);
        ability_normalSprite.Add(AbilityType.FORTIFY, fortifyIcon);
        ability_normalSprite.Add(AbilityType.DOUBLEMOVE, doubleMoveIcon);
        ability_normalSprite.Add(AbilityType.SACRIFICE, sacrificeIcon);
        ability_normalSprite.Add(AbilityType.STONEPIECES, stonePiecesIcon);
    }


    /// <summary>
    /// Adds a click handler that asks the master client, through this player's PhotonView, to run
    /// the matching PRPC_Execute method. An ability type not listed here gets no handler, so its
    /// button does nothing.
    /// </summary>
    public void AddListenersToButtons(Button theButton, AbilityType theAbility)
    {
        if (theAbility == AbilityType.ROOKBISHOPSWAP)
        {
            theButton.onClick.AddListener(() => thisPlayerController.photonView.RPC("PRPC_ExecuteRookBishopSwap", PhotonTargets.MasterClient));
        }
        else if (theAbility == AbilityType.CANONDEFENDER)
        {
            theButton.onClick.AddListener(() => thisPlayerController.photonView.RPC("PRPC_ExecuteCanonDefender", PhotonTargets.MasterClient));
        }
        else if (theAbility == AbilityType.FORTIFY)
        {
            theButton.onClick.AddListener(() => thisPlayerController.photonView.RPC("PRPC_ExecuteFortify", PhotonTargets.MasterClient));
        }
        else if (theAbility == AbilityType.DOUBLEMOVE)
        {
            theButton.onClick.AddListener(() => thisPlayerController.photonView.RPC("PRPC_ExecuteDoubleMove", PhotonTargets.MasterClient));
        }
        else if (theAbility == AbilityType.SACRIFICE)
        {
            theButton.onClick.AddListener(() => thisPlayerController.photonView.RPC("PRPC_ExecuteSacrifice", PhotonTargets.MasterClient));
        }
        else if (theAbility == AbilityType.STONEPIECES)
        {
            theButton.onClick.AddListener(() => thisPlayerController.photonView.RPC("PRPC_ExecuteStonePieces", PhotonTargets.MasterClient));
        }

    }

    public void SpawnButtons()  //spawn 3 buttons. 1 for the hidden ability (special) and 2 for the normal abilities. This function is called on every client.
    {
        // Reads the picks from AbilityPrefs on this same object: one hidden ability, and two
        // normal ones at indexes 0 and 1.
        AbilityPrefs theAP = gameObject.GetComponent<AbilityPrefs>();

        Button theHiddenAbilityChosen = (Button) ability_button[theAP.hiddenPicked];
        Button theNormalAbility1 = (Button) ability_button[theAP.normalPicked[0]];
        Button theNormalAbility2 = (Button) ability_button[theAP.normalPicked[1]];

        Vector3 hiddenPos, normalPos1, normalPos2; 

        // Blue puts its column at x 385 and red mirrors it at x -385. In both, the first normal
        // pick sits at the top (y 144), the second in the middle (y 0) and the hidden pick at the
        // bottom (y -144).
        if (thisPlayerController.clientTeam == Team.BLUE)
        {
            hiddenPos = new Vector3(385f, -144f, 0f);
            normalPos1 = new Vector3(385f, 144f, 0f);
            normalPos2 = new Vector3(385f, 0f, 0f);
        }
        else
        {
            hiddenPos = new Vector3(-385f, -144f, 0f);
            normalPos1 = new Vector3(-385f, 144f, 0f);
            normalPos2 = new Vector3(-385f, 0f, 0f);
        }

        if (thisPlayerController.clientTeam == Team.BLUE) //set the position of buttons bank
        {
            gameObject.transform.position = new Vector3(0, 75f, 0f);
        }
        else
        {
            gameObject.transform.position = new Vector3(0, 75f, 0f);
        }

        //instantiates 3 ability buttons at first. (1 hidden pick, 2 regular picks) - they are spawned as children of this object.
        theHiddenAbilityButton = Instantiate (theHiddenAbilityChosen, gameObject.transform);
        theAbilityButton1 = Instantiate (theNormalAbility1, gameObject.transform);
        theAbilityButton2 = Instantiate (theNormalAbility2, gameObject.transform);


        theHiddenAbilityButton.transform.localPosition = hiddenPos;  //for blue team: 385, -144. 385 leftwards are from -744 to -24
        theAbilityButton1.transform.localPosition = normalPos1;  //on 385, 144
        theAbilityButton2.transform.localPosition = normalPos2;  //on 385, 0

        // Listeners are added to the clones, since only the clones are shown.
        AddListenersToButtons(theHiddenAbilityButton, theAP.hiddenPicked);
        AddListenersToButtons(theAbilityButton1, theAP.normalPicked[0]);
        AddListenersToButtons(theAbilityButton2, theAP.normalPicked[1]);

        // The keys are the picked ability types, so the hidden pick and both normal picks must all
        // differ or Add throws.
        ability_spawnedButton.Add(theAP.hiddenPicked, theHiddenAbilityButton);
        ability_spawnedButton.Add(theAP.normalPicked[0], theAbilityButton1);
        ability_spawnedButton.Add(theAP.normalPicked[1], theAbilityButton2);

        if (thisPlayerController.clientTeam == Team.BLUE) //unrotate the infopanel of the button (since they are rotated)
        {
            RectTransform theInfoPanel = theHiddenAbilityButton.transform.Find("abilityInfoPanel").transform as RectTransform;
            RectTransform theInfoPanel2 = theAbilityButton1.transform.Find("abilityInfoPanel").transform as RectTransform;
            RectTransform theInfoPanel3 = theAbilityButton2.transform.Find("abilityInfoPanel").transform as RectTransform;

            Vector2 min = theInfoPanel.offsetMin;
            Vector2 max = theInfoPanel.offsetMax;

            // Mirrors the panel's horizontal edges around its anchors: left 10 and right 200
            // become left -200 and right -10. Vertical offsets are kept.
            float right = max.x;
            max.x = -min.x;
            min.x = -right;

            theInfoPanel.offsetMax = max;
            theInfoPanel.offsetMin = min;

            min = theInfoPanel2.offsetMin;
            max = theInfoPanel2.offsetMax;

            right = max.x;
            max.x = -min.x;
            min.x = -right;

            theInfoPanel2.offsetMax = max;
            theInfoPanel2.offsetMin = min;

            min = theInfoPanel3.offsetMin;
            max = theInfoPanel3.offsetMax;

            right = max.x;
            max.x = -min.x;
            min.x = -right;

            theInfoPanel3.offsetMax = max;
            theInfoPanel3.offsetMin = min;
        }

        // Each overlay is cloned at its button's position and starts inactive;
        // UpdateAbilityCooldownsVisual shows it while the ability is cooling down.
        GameObject theCD_overlayHidden = Instantiate(cd_overlay, gameObject.transform);
        theCD_overlayHidden.transform.localPosition = hiddenPos;
        ability_cdOverlay.Add(theAP.hiddenPicked, theCD_overlayHidden);
        theCD_overlayHidden.SetActive(false);

        GameObject theCD_overlay1 = Instantiate(cd_overlay, gameObject.transform);
        theCD_overlay1.transform.localPosition = normalPos1;
        ability_cdOverlay.Add(theAP.normalPicked[0], theCD_overlay1);
        theCD_overlay1.SetActive(false);

        GameObject theCD_overlay2 = Instantiate(cd_overlay, gameObject.transform);
        theCD_overlay2.transform.localPosition = normalPos2;
        ability_cdOverlay.Add(theAP.normalPicked[1], theCD_overlay2);
        theCD_overlay2.SetActive(false);

    }

    /// <summary>
    /// Takes ability IDs and converts them with ResolveIDToAbility, because the enemy's two normal
    /// picks arrive as numbers.
    /// </summary>
    public void SpawnEnemyButtons (int normalAbilityOneID, int normalAbilityTwoID)   
    {
        //similar process as SpawnButtons() the only diff is that we use different sprites for the icons in the buttons.
        Vector3 hiddenPos;
        Vector3 normalPos1;
        Vector3 normalPos2;

        Button backgroundNorm1 = (Button)ability_button[GlobalFunctions.ResolveIDToAbility(normalAbilityOneID)];
        Button backgroundNorm2 = (Button)ability_button[GlobalFunctions.ResolveIDToAbility(normalAbilityTwoID)];
        Button theHiddenAbility;


        if (thisPlayerController.clientTeam == Team.RED) //hide abilities on left
        {
            theHiddenAbility = redHiddenAbility;
            hiddenPos = new Vector3(-385, -144, 0f);
            normalPos1 = new Vector3(-385f, 144, 0f);
            normalPos2 = new Vector3(-385f, 0, 0f);
        }
        else
        {
            theHiddenAbility = blueHiddenAbility;
            hiddenPos = new Vector3(385f, -144f, 0f);
            normalPos1 = new Vector3(385f, 144f, 0f);
            normalPos2 = new Vector3(385f, 0f, 0f);
        }

        // The hidden slot uses a team placeholder button rather than the real ability, so the
        // enemy's hidden pick stays unseen.
        theHiddenAbilityButton = Instantiate(theHiddenAbility, gameObject.transform);
        theAbilityButton1 = Instantiate(backgroundNorm1, gameObject.transform);
        theAbilityButton2 = Instantiate(backgroundNorm2, gameObject.transform);


        theHiddenAbilityButton.transform.localPosition = hiddenPos;  //for blue team: 385, -144. 385 leftwards are from -744 to -24
        theAbilityButton1.transform.localPosition = normalPos1;  //on 385, 144
        theAbilityButton2.transform.localPosition = normalPos2;  //on 385, 0

        // Enemy normal buttons show the cooldown sprite instead of the normal icon, and they get
        // no click listeners.
        theAbilityButton1.GetComponent<Image>().sprite = (Sprite)ability_cdSprite[GlobalFunctions.ResolveIDToAbility(normalAbilityOneID)];
        theAbilityButton2.GetComponent<Image>().sprite = (Sprite)ability_cdSprite[GlobalFunctions.ResolveIDToAbility(normalAbilityTwoID)];

        // The placeholder is filed under "hidden" because its ability is not known yet;
        // SpawnHiddenEnemyButton removes this entry when the ability is revealed.
        ability_spawnedButton.Add("hidden", theHiddenAbilityButton);
        ability_spawnedButton.Add(GlobalFunctions.ResolveIDToAbility(normalAbilityOneID), theAbilityButton1);
        ability_spawnedButton.Add(GlobalFunctions.ResolveIDToAbility(normalAbilityTwoID), theAbilityButton2);

        if (thisPlayerController.clientTeam == Team.BLUE) //unrotate the infopanel of the button (since they are rotated)
        {
            RectTransform theInfoPanel = theAbilityButton1.transform.Find("abilityInfoPanel").transform as RectTransform;
            RectTransform theInfoPanel2 = theAbilityButton2.transform.Find("abilityInfoPanel").transform as RectTransform;

            Vector2 min = theInfoPanel.offsetMin;
            Vector2 max = theInfoPanel.offsetMax;

            float right = max.x;
            max.x = -min.x;
            min.x = -right;

            theInfoPanel.offsetMax = max;
            theInfoPanel.offsetMin = min;

            min = theInfoPanel2.offsetMin;
            max = theInfoPanel2.offsetMax;

            right = max.x;
            max.x = -min.x;
            min.x = -right;

            theInfoPanel2.offsetMax = max;
            theInfoPanel2.offsetMin = min;
        }

        // No overlay is made for the hidden slot here, so ability_cdOverlay has no entry for it
        // until SpawnHiddenEnemyButton runs.
        GameObject theCD_overlay1 = Instantiate(cd_overlay, gameObject.transform);
        theCD_overlay1.transform.localPosition = normalPos1;
        ability_cdOverlay.Add(GlobalFunctions.ResolveIDToAbility(normalAbilityOneID), theCD_overlay1);
        theCD_overlay1.SetActive(false);

        GameObject theCD_overlay2 = Instantiate(cd_overlay, gameObject.transform);
        theCD_overlay2.transform.localPosition = normalPos2;
        ability_cdOverlay.Add(GlobalFunctions.ResolveIDToAbility(normalAbilityTwoID), theCD_overlay2);
        theCD_overlay2.SetActive(false);
    }

    /// <summary>
    /// Reveals the enemy's hidden ability by cloning its real prefab at the hidden slot, giving it
    /// the cooldown sprite and an overlay of its own.
    /// </summary>
    public void SpawnHiddenEnemyButton(int hiddenAbilityID)
    {
        Vector3 hiddenPos;
        Button background = (Button)ability_button[GlobalFunctions.ResolveIDToAbility(hiddenAbilityID)];
        if (thisPlayerController.clientTeam == Team.RED) //hide abilities on left
        {
            hiddenPos = new Vector3(-385, -144, 0f);
        }
        else
        {
            hiddenPos = new Vector3(385f, -144f, 0f);
        }

        theHiddenAbilityButton = Instantiate(background, gameObject.transform);


        theHiddenAbilityButton.transform.localPosition = hiddenPos;  //for blue team: 385, -144. 385 leftwards are from -744 to -24
        theHiddenAbilityButton.GetComponent<Image>().sprite = (Sprite)ability_cdSprite[GlobalFunctions.ResolveIDToAbility(hiddenAbilityID)];

        // Registering the real type lets UpdateAbilityCooldownsVisual pass its guard for this
        // ability. Removing a "hidden" key that is not present does nothing.
        ability_spawnedButton.Add(GlobalFunctions.ResolveIDToAbility(hiddenAbilityID), theHiddenAbilityButton);
        ability_spawnedButton.Remove("hidden");

        GameObject theCD_overlayHidden = Instantiate(cd_overlay, gameObject.transform);
        theCD_overlayHidden.transform.localPosition = hiddenPos;
        ability_cdOverlay.Add(GlobalFunctions.ResolveIDToAbility(hiddenAbilityID), theCD_overlayHidden);
        theCD_overlayHidden.SetActive(false);
    }

    public void UpdateAbilityCooldownsVisual(AbilityType theAbilityType, int cooldown) //cooldown is the amount of turns until the ability can be used again
    {
        // On another player's controller, an ability with no spawned button, such as an unrevealed
        // hidden one, is skipped, since it has no overlay to update.
        if (!thisPlayerController.photonView.isMine && !ability_spawnedButton.ContainsKey(theAbilityType))  //this is to accommodate for enemy's special abilities that are not cooldown when the game starts. 
        {
            return;
        }

        GameObject cdOverlayChosen = (GameObject) ability_cdOverlay[theAbilityType];
        // The full cooldown length of the ability, used as the denominator of the fill.
        int theCooldownOfAbility = GlobalFunctions.GetCooldownOfAbility(theAbilityType);

        if (cooldown != -1)
        {
            cdOverlayChosen.SetActive(true);  

            cdOverlayChosen.GetComponentInChildren<Text>().text = cooldown.ToString();
            // The float cast avoids integer division: 2 turns left of 4 gives a fill of 0.5 rather
            // than 0.
            cdOverlayChosen.GetComponentInChildren<Image>().fillAmount = (float)cooldown / theCooldownOfAbility;
        }
        else //ability can be used again -> cooldown = -1
        {
            cdOverlayChosen.SetActive(false);
        }
    }

    /// <summary>
    /// Turns on the cd_over_effect child of each child AbilityButton whose cooldown entry is -1,
    /// then schedules DeactivateCDEffect to turn the effects off again.
    /// </summary>
    public void AbilityReadyEffect(Team team, List<int> cdArray)
    {
        Debug.Log("called");
        AbilityButton[] theAb;
        theAb = gameObject.GetComponentsInChildren<AbilityButton>();
        foreach(AbilityButton ab in theAb)
        {
            // Ability ID minus one is the index into cdArray, so an ability with ID 1 reads
            // cdArray[0].
            if(cdArray[GlobalFunctions.ResolveAbilityToID(ab.myAbilityType) - 1] == -1)
            {
                ab.gameObject.transform.Find("cd_over_effect").gameObject.SetActive(true);
            }
            coroutine = DeactivateCDEffect();
            StartCoroutine(coroutine);
        }


    }

    /// <summary>
    /// Waits two seconds of real time, so a changed Time.timeScale does not stretch the wait. It
    /// then hides cd_over_effect on every child AbilityButton, ready or not.
    /// </summary>
    private IEnumerator DeactivateCDEffect()
    {

        yield return new WaitForSecondsRealtime(2f);
        AbilityButton[] theAb;
        theAb = gameObject.GetComponentsInChildren<AbilityButton>();
        foreach (AbilityButton ab in theAb)
        {
            ab.gameObject.transform.Find("cd_over_effect").gameObject.SetActive(false);
        }
    }
}
