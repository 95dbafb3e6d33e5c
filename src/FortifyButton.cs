/*
 * Empty subclass of AbilityButton; its ability comes from the inherited myAbilityType.
 */
using UnityEngine;

public class FortifyButton : AbilityButton {

	
}
