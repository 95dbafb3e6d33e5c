/*
 * AbilityButton subclass with no members of its own; it only inherits myAbilityType.
 */
using UnityEngine;

public class CanonDdefenderButton : AbilityButton {

	
}
