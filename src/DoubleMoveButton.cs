/*
 * AbilityButton subclass that adds nothing beyond the inherited myAbilityType field.
 */
using UnityEngine;

public class DoubleMoveButton : AbilityButton {

	
}
