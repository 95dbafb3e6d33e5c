/*
 * Tags a UI button with the ability it stands for, which AbilitiesUI.AbilityReadyEffect reads.
 */
using UnityEngine;

public class AbilityButton : MonoBehaviour {

    public AbilityType myAbilityType;
}
