/*
 * Stores up to eight soldier face ids in a static buffer for one later read. After a save,
 * GetSingleMissionFaceIds returns the buffer once, then null until the next save.
 */
using UnityEngine;

public static class SingleMissionFaceIds
{
    private static int[] tempFaceIds = new int[8];
    private static bool isSaved = false;

    public static void SaveSingleMissionFaceIds(SoldierStorage.SoldierData[] activeSoldiers)
    {
        isSaved = true;

        // Soldiers beyond eight are ignored, and slots past a shorter list keep their old values.
        for (int i = 0; i < activeSoldiers.Length && i < tempFaceIds.Length; i++)
        {
            tempFaceIds[i] = activeSoldiers[i].faceId;
        }
    }

    public static void ResetSingleMissionFaceIds()
    {
        isSaved = false;

        for (int i = 0; i < tempFaceIds.Length;i++)
        {
            tempFaceIds[i] = 0;
        }
    }

    public static int[] GetSingleMissionFaceIds()
    {
        if (isSaved)
        {
            isSaved = false;
            return tempFaceIds;
        }
        else
        {
            return null;
        }
    }
}
