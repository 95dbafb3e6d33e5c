/*
 * AbilityButton subclass with no members; the inherited myAbilityType carries its ability.
 */
using UnityEngine;

public class RookBishopSwapButton : AbilityButton {

	
}
