/*
 * Drives the in-run HUD. It listens to Player_Move's static events for distance, coins, health and
 * shooting readiness, and to its own static events that other code raises through the Trigger
 * methods. In response it updates the texts, sprites, life bar and power-up icons. Coins light a
 * row of slot objects under slotsHolder; once every slot is lit, the power-up button is enabled,
 * and ActivatePowerUp clears the slots and the counter. Start wires the HUD buttons to the
 * player's Player_Move taken from LevelController.current. OnDestroy removes every event
 * subscription made in Start, because the static events outlive this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameController : MonoBehaviour {

    [SerializeField]
    Text distanceRunText;

    [SerializeField]
    Text coinsText;

    [SerializeField]
    Transform slotsHolder;

    /// <summary>
    /// Coins needed to light all slots; Start splits this number evenly across the slots.
    /// </summary>
    [SerializeField]
    int numberOfCoinsToHavePowerUp;

    /// <summary>
    /// Coins per slot, kept as a float so thresholds can be fractional; for example, 10 coins over
    /// 4 slots gives 2.5.
    /// </summary>
    float coinsToAppearSlot;

    /// <summary>
    /// One-based number of the next slot to light. It exceeds the slot count once every slot is
    /// lit.
    /// </summary>
    int index;

    [SerializeField]
    Button tutorialCloseButton;

    [SerializeField]
    Button powerUpButton;
    
    [SerializeField]
    Button jumpButton;

    /// <summary>
    /// Coins since the last reset, separate from the level total that coinsText shows.
    /// </summary>
    int coinsCollected;

    [SerializeField]
    Image lifeBar;

    Transform player;
    Player_Move playerScript;

    [SerializeField]
    Button fireButton;

    [SerializeField]
    Image coinImage;
    
    [SerializeField]
    Sprite[] coinsSprite;

    [SerializeField]
    Image jumpSymbolImage;

    [SerializeField]
    Sprite jumpSprite, doubleJumpSprite;

    /// <summary>
    /// Pairs a power-up type with the HUD icon prefab that is instantiated when that type is picked
    /// up.
    /// </summary>
    [System.Serializable]
    public struct PowerUpProp
    {
        [SerializeField]
        internal PowerUps type;
        [SerializeField]
        internal GameObject prefab;
    };

    [SerializeField]
    PowerUpProp[] powerUpProp;

    [SerializeField]
    Transform powerUpsParent;

    [SerializeField]
    Image shootSymbolImage;

    [SerializeField]
    Sprite meleeIcon, shootingIcon;

    [SerializeField]
    Sprite powerUpBatSprite, powerUpJokerSprite;

    [SerializeField]
    Image powerUpImage;

    /// <summary>
    /// Assigned only when an Ammo icon is created; until then, bullet count updates are ignored.
    /// </summary>
    Text bulletText;

    #region Events

    public delegate void ChangeJumpSymbol(bool doubleJump);
    public delegate void ChangeShootSymbol(bool shoot);
    public delegate void ShowPickedUpPowerup(PowerUps type);
    public delegate void ChangeNumberOfBullets(int bullets);
    public delegate void RemovePowerup(PowerUps type);

    public static event ChangeJumpSymbol onChangeJumpSymbol;
    public static event ChangeShootSymbol onChangeShootSymbol;
    public static event ShowPickedUpPowerup onShowPickedUpPowerup;
    public static event ChangeNumberOfBullets onChangeNumberOfBullets;
    public static event RemovePowerup onRemovePowerup;

    /// <summary>
    /// Each Trigger method checks for null, so raising an event that has no subscriber does
    /// nothing.
    /// </summary>
    public static void TriggerChangeJumpSymbolEvent(bool doubleJump)
    {
        if (onChangeJumpSymbol != null)
        {
            onChangeJumpSymbol(doubleJump);
        }
    }

    public static void TriggerChangeShootSymbolEvent(bool shoot)
    {
        if (onChangeShootSymbol != null)
        {
            onChangeShootSymbol(shoot);
        }
    }

    public static void TriggerShowPickedUpPowerupEvent(PowerUps type)
    {
        if (onShowPickedUpPowerup != null)
        {
            onShowPickedUpPowerup(type);
        }
    }

    public static void TriggerChangeNumberOfBulletsEvent(int bullets)
    {
        if (onChangeNumberOfBullets != null)
        {
            onChangeNumberOfBullets(bullets);
        }
    }

    public static void TriggerRemovePowerupEvent(PowerUps type)
    {
        if (onRemovePowerup != null)
        {
            onRemovePowerup(type);
        }
    }

    #endregion


    #region Monobehaviours

    void Start()
    {
        Player_Move.onDistanceChanged += HandleonDistanceChanged;
        Player_Move.onCoinCollect += HandleonCoinCollect;
        Player_Move.onHealthChange += HandleonHealthChange;
        Player_Move.onReadyForShooting += HandleOnReadyForShooting;

        onChangeJumpSymbol += HandleonChangeJumpSymbol;
        onChangeShootSymbol += HandleonChangeShootSymbol;
        onShowPickedUpPowerup += HandleonShowPickedUpPowerup;
        onChangeNumberOfBullets += HandleonChangeNumberOfBullets;
        onRemovePowerup += HandleonRemovePowerup;
        // Sets the starting HUD state: single jump icon, melee icon and a full life bar (fill
        // amount 1).
        HandleonChangeJumpSymbol(false);
        HandleonChangeShootSymbol(false);
        index = 1;
        HandleonHealthChange(1);
        SetupPlayer();
        for (int i = 0; i < slotsHolder.childCount; i++)
        {
            slotsHolder.GetChild(i).gameObject.SetActive(false);
        }
        // The float cast keeps the division from truncating: 10 coins over 3 slots gives about
        // 3.33 per slot instead of 3.
        coinsToAppearSlot = numberOfCoinsToHavePowerUp / (float)slotsHolder.childCount;

        tutorialCloseButton.onClick.AddListener(delegate { CloseTutorial(); });
        // Calling the coin handler with type 0 shows the first coin sprite and the level coin
        // text, but it also increments coinsCollected, so the counter is zeroed right after.
        HandleonCoinCollect(0);
        coinsCollected = 0;

    }

    void SetupPlayer()
    {
        player = LevelController.current.GetPlayerObject().transform;
        playerScript = player.GetComponent<Player_Move>();

        // The icon is chosen by whether the player object's name contains "Joker"; any other name
        // gets the bat sprite.
        if (player.name.Contains("Joker"))
        {
            powerUpImage.sprite = powerUpJokerSprite;
        }
        else
        {
            powerUpImage.sprite = powerUpBatSprite;
        }

        // The listeners capture playerScript, so SetupPlayer must run after the player object
        // exists in LevelController.
        powerUpButton.onClick.AddListener(delegate { playerScript.ActivatePowerUp(); });
        fireButton.onClick.AddListener(delegate { playerScript.PlayerShoot(); });
        jumpButton.onClick.AddListener(delegate { playerScript.JumpButton(); });
    }

    void HandleonChangeNumberOfBullets(int bullets)
    {
        if (bulletText != null)
        {
            bulletText.text = bullets.ToString();
        }
    }

    void HandleonRemovePowerup(PowerUps type)
    {
        for (int i = 0; i < powerUpsParent.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so the child count and indices stay
            // stable during the loop, and every child of the matching type is removed.
            if (powerUpsParent.GetChild(i).GetComponent<PowerUpScript>().powerUpType == type)
            {
                Destroy(powerUpsParent.GetChild(i).gameObject);
            }
        }
    }

    void HandleonShowPickedUpPowerup(PowerUps type)
    {
        bool contains = false;

        // Only one icon per type is shown; picking up a type that already has an icon adds
        // nothing.
        for (int i = 0; i < powerUpsParent.childCount; i++)
        {
            if (powerUpsParent.GetChild(i).GetComponent<PowerUpScript>().powerUpType == type)
            {
                contains = true;
            }
        }
        if (!contains)
        {
            // The loop does not stop at the first match, so every powerUpProp entry with this type
            // is instantiated.
            for (int i = 0; i < powerUpProp.Length; i++)
            {
                if (powerUpProp[i].type == type)
                {
                    GameObject go = Instantiate(powerUpProp[i].prefab);
                    go.transform.SetParent(powerUpsParent);
                    // Reparenting can change the local scale, so it is reset to 1 afterwards.
                    go.transform.localScale = Vector3.one;
                    if (type == PowerUps.Ammo)
                    {
                        // The bullet count Text is expected on the first child of the Ammo prefab.
                        bulletText = go.transform.GetChild(0).GetComponent<Text>();
                    }
                }
            }

        }
    }

    void HandleonChangeJumpSymbol(bool doubleJump)
    {
        if (doubleJump)
        {
            jumpSymbolImage.sprite = doubleJumpSprite;
        }
        else
        {
            jumpSymbolImage.sprite = jumpSprite;
        }
    }

    void HandleonChangeShootSymbol(bool shoot)
    {
        if (shoot)
        {
            shootSymbolImage.sprite = shootingIcon;
        }
        else
        {
            shootSymbolImage.sprite = meleeIcon;
        }
    }
    
    void HandleOnReadyForShooting(bool value)
    {
        fireButton.interactable = value;
        // The Animator's "disable" bool is set to the inverse of interactable, so the animation
        // matches the button state.
        fireButton.GetComponent<Animator>().SetBool("disable", !value);
    }

    void CloseTutorial()
    {
        LevelController.current.HideTutorial(TutorialPhase.General);
    }

    void HandleonCoinCollect(int coinType)
    {
        // coinType indexes coinsSprite directly, so it must be a valid index into that array.
        coinImage.sprite = coinsSprite[coinType];
        coinsText.text = LevelController.coinsPerLevel.ToString();

        coinsCollected++;
        // With 10 coins and 4 slots (2.5 each), the thresholds are 2.5, 5, 7.5 and 10, so slots
        // light at the 3rd, 5th, 8th and 10th coin. The index bound stops any further lighting
        // until ActivatePowerUp resets it.
        if (coinsCollected >= coinsToAppearSlot * index && index <= slotsHolder.childCount)
        {
            ChargePowerUp();
            index++;
            if (index > slotsHolder.childCount)
            {
                // As the last sibling, the button is drawn above the slots; ActivatePowerUp moves
                // it back to first.
                powerUpButton.gameObject.transform.SetAsLastSibling();
                powerUpButton.interactable = true;
            }
        }
    }

    void HandleonDistanceChanged(float currentDistance)
    {
        // The distance is shown rounded to a whole number; for example, 12.6 shows as 13.
        distanceRunText.text = Mathf.Round(currentDistance).ToString();
    }

    void HandleonHealthChange(float value)
    {
        lifeBar.fillAmount = value;
    }

    void ChargePowerUp()
    {
        // index is one-based, so index - 1 is the slot just earned.
        slotsHolder.GetChild(index - 1).gameObject.SetActive(true);
    }

    /// <summary>
    /// Restores the state that Start sets up: button disabled and moved behind the slots, slots
    /// hidden, and the index and counter reset.
    /// </summary>
    public void ActivatePowerUp()
    {
        powerUpButton.interactable = false;
        powerUpButton.gameObject.transform.SetAsFirstSibling();
        for (int i = 0; i < slotsHolder.childCount; i++)
        {
            slotsHolder.GetChild(i).gameObject.SetActive(false);
        }

        index = 1;
        coinsCollected = 0;
    }


    void OnDestroy()
    {
        onChangeJumpSymbol -= HandleonChangeJumpSymbol;
        onChangeShootSymbol -= HandleonChangeShootSymbol;
        onShowPickedUpPowerup -= HandleonShowPickedUpPowerup;
        onChangeNumberOfBullets -= HandleonChangeNumberOfBullets;
        onRemovePowerup -= HandleonRemovePowerup;

        Player_Move.onDistanceChanged -= HandleonDistanceChanged;
        Player_Move.onCoinCollect -= HandleonCoinCollect;
        Player_Move.onHealthChange -= HandleonHealthChange;
        Player_Move.onReadyForShooting -= HandleOnReadyForShooting;
    }

    #endregion

}
