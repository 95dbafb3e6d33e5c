using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each team's ability cooldowns and picks, on the object that holds the ability components. A
/// cooldown slot is the ability's ID minus 1 and holds -1 when ready, else the turns left.
/// </summary>
public class Tracker : MonoBehaviour
{
    public List<int> blueAbilitiesCooldown = new List<int> { -1, -1, -1, -1, -1, -1 };
    public List<int> redAbilitiesCooldown = new List<int> { -1, -1, -1, -1, -1, -1 };
    public Hashtable bluePickedAbilities = new Hashtable();
    public Hashtable redPickedAbilities = new Hashtable();
    List<Team> revealedHiddenPicks = new List<Team>();

    void Awake()
    {
        foreach (AbilityType ability in System.Enum.GetValues(typeof(AbilityType)))
        {
            bluePickedAbilities[ability] = false;
            redPickedAbilities[ability] = false;
        }
    }

    /// <summary>
    /// Starts the ability's full cooldown. The first use of a team's hidden pick reveals it on the
    /// other player's view of that team's bar.
    /// </summary>
    public void SetCooldownOfAbilityForTeam(AbilityType ability, Team team)
    {
        List<int> cooldowns = team == Team.BLUE ? blueAbilitiesCooldown : redAbilitiesCooldown;
        cooldowns[GlobalFunctions.ResolveAbilityToID(ability) - 1] = GlobalFunctions.GetCooldownOfAbility(ability);

        foreach (AbilitiesUI bar in FindObjectsOfType<AbilitiesUI>())
        {
            if (bar.thisPlayerController.clientTeam == team && !bar.thisPlayerController.photonView.isMine
                && bar.GetComponent<AbilityPrefs>().hiddenPicked == ability && !revealedHiddenPicks.Contains(team))
            {
                bar.SpawnHiddenEnemyButton(GlobalFunctions.ResolveAbilityToID(ability));
                revealedHiddenPicks.Add(team);
            }
        }
        ShowCooldownsOfTeam(team, false);
    }

    /// <summary>
    /// Shows the team's cooldowns on its bars, for its three picks; flashReady also flashes the
    /// ready ones, as at the start of its turn.
    /// </summary>
    public void ShowCooldownsOfTeam(Team team, bool flashReady)
    {
        List<int> cooldowns = team == Team.BLUE ? blueAbilitiesCooldown : redAbilitiesCooldown;
        foreach (AbilitiesUI bar in FindObjectsOfType<AbilitiesUI>())
        {
            if (bar.thisPlayerController.clientTeam != team)
                continue;
            AbilityPrefs picks = bar.GetComponent<AbilityPrefs>();
            foreach (AbilityType pick in new AbilityType[] { picks.hiddenPicked, picks.normalPicked[0], picks.normalPicked[1] })
                bar.UpdateAbilityCooldownsVisual(pick, cooldowns[GlobalFunctions.ResolveAbilityToID(pick) - 1]);
            if (flashReady)
                bar.AbilityReadyEffect(team, cooldowns);
        }
    }
}
