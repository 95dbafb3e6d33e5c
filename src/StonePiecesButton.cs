/*
 * AbilityButton subclass without members of its own, relying on the inherited myAbilityType.
 */
using UnityEngine;

public class StonePiecesButton : AbilityButton {

	
}
