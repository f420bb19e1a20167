#region Using Directives

using UnityEngine;

#endregion

/// <summary>
/// Paratroopers.cs
/// 
/// 
/// </summary>

[AddComponentMenu("Troopers/Soldier/Paratroopers")]
public class Paratroopers : MonoBehaviour
{
    #region Public Variables
    /// <summary>
    /// Reference: Paratrooper prefab in project.
    /// </summary>
    public Transform paratrooperPrefab;
    #endregion

    #region Private Variables
    /// <summary>
    /// Reference: Max number of soldiers that a level can have. It is different for each level and controlled
    /// within inspector, comming from settings object.
    /// </summary>
    private int maxSoldierCount;
    #endregion

    #region MonoBehaviour Functions
    /// <summary>
    /// levelNumber is 1-based and indexes the per-level soldier table, so level 1 reads entry 0.
    /// </summary>
    void Start()
    {
        maxSoldierCount = SoldiersGlobalData.soldierCountInLevel[GameObject.FindGameObjectWithTag("Settings").
            GetComponent<LevelSettings>().levelNumber - 1];

        // A full set of specialists allows one extra soldier above the level's limit.
        if (PlayerPurchasedStuff.IsSpecialistsFull())
        {
            maxSoldierCount += 1;
        }
    }
    #endregion

    #region Pubic Functions
    /// <summary>
    /// Call paratrooper to Vector3[0] position
    /// </summary>
    /// <param name="yIncreaseFactor">Y increase factor. (for multiple paratroopers in same xz position)</param>
    public void CallParatrooper(int yIncreaseFactor)
    {
        // The drop lands over the first soldier the tag search returns. This requires at least one
        // living Soldier-tagged object.
        GameObject firstSoldier = GameObject.FindGameObjectWithTag("Soldier");

        CallParatrooper(firstSoldier.transform.position, yIncreaseFactor);

        // That soldier is told to dodge so the incoming trooper does not land on him.
        GameObject.FindGameObjectWithTag("Features").transform.GetComponent<SoldierSeparator>().Dodge(firstSoldier.transform, false);
    }
    #endregion

    #region Private Functions
    private void CallParatrooper(Vector3 target, int yIncreaseFactor)
    {
        Vector3 position = target;
        // Each extra trooper dropped at the same spot starts 24 units higher. With factor 2 the
        // drop height is airDropYValue plus 48, so the troopers land one after another.
        position.y = position.y + GameSettings.airDropYValue + 24 * yIncreaseFactor;
        Instantiate(paratrooperPrefab, position, paratrooperPrefab.rotation);
    }
    #endregion

    #region Setter and Getter Functions
    /// <summary>
    /// Counts living soldiers plus paratroopers still falling, so the limit check includes troopers
    /// on the way. Dead Soldier-tagged bodies and objects without CharacterBase are left out.
    /// </summary>
    public int GetSoldierCount()
    {
        GameObject[] soldiers = GameObject.FindGameObjectsWithTag("Soldier");
        GameObject[] paratroopers = GameObject.FindGameObjectsWithTag("SoldierParatrooper");

        int totalSoldierCount = 0;
        for (int i = 0; i < soldiers.Length; i++)
        {
            if(soldiers[i].GetComponent<CharacterBase>() != null)
            {
                if(!soldiers[i].GetComponent<CharacterBase>().isDead)
                {
                    totalSoldierCount ++;
                }
            }
        }

        // Every SoldierParatrooper-tagged object counts. A landed one is untagged on touchdown, so
        // it is not counted twice.
        for (int i = 0; i < paratroopers.Length; i++)
        {
            totalSoldierCount ++;
        }
        return totalSoldierCount;
    }

    public int GetMaxSoldierCount()
    {
        return maxSoldierCount;
    }
    #endregion
}
