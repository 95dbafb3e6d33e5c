/*
 * Empty AbilityButton subclass; all it holds is the inherited myAbilityType field.
 */
using UnityEngine;

public class SacrificeButton : AbilityButton {

	
}
