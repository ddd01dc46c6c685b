/*
 * Lazily created shared object that holds one round's results: the parked, front, rear, time-up
 * and crashed flags, the time remaining and a game-state code. DestroyInstance drops it, so the
 * next GetInstance starts over with every flag false.
 */
using UnityEngine;

public class Communicator
{
    public static Communicator instance;

    public bool isParked,isParkedFront,isParkedRear,isTimeUp,isCrashed;

    public float timeRemaining;

    public int gameState;

    private Communicator()
    {
    }

    public static Communicator GetInstance()
    {
        if (instance == null)
        {
            instance = new Communicator();
            instance.LoadDataFromFile();

        }

        return instance;
    }

    public void DestroyInstance()
    {
        instance = null;
    }

   
    public void SaveDataToObject()
    {
    }

    public void SaveDataToFile()
    {
    }

    public void LoadDataFromFile()
    {
    }

}
