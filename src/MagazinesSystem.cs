/*
 * Keeps the player's magazine DTO in a static singleton set in Awake. Server MagazinesDTO messages
 * replace the DTO, while ReportBought and ReportUsed change its amount locally. Each of these
 * raises OnValueChanged with the current DTO. All static members go through instance, so Awake
 * must have run, and the counters also need a received DTO.
 */
using System;
using BRARIMEX;
using UnityEngine;

public class MagazinesSystem : AGameSystem
{
    private static MagazinesSystem instance;
    private MagazinesDTO magazines;

    public static event Action<MagazinesDTO> OnValueChanged;

    private void Awake()
    {
        instance = this;
    }

    public static void ReportBought()
    {
        // The amount is changed in place, so listeners get the same object they already held.
        instance.magazines.amount++;
        if (OnValueChanged != null)
        {
            OnValueChanged(instance.magazines);
        }
    }

    public static void ReportUsed()
    {
        instance.magazines.amount--;
        if (OnValueChanged != null)
        {
            OnValueChanged(instance.magazines);
        }
    }

    [SubscribeTo(typeof(MagazinesDTO))]
    public void OnGetMagazines(MessageType mt, MagazinesDTO msg, JS.Data json = null, object obj = null)
    {
        // The private setter stores the message and raises OnValueChanged.
        Magazines = msg;
    }

    public static MagazinesDTO Magazines
    {
        get => 
            instance.magazines;
        private set
        {
            instance.magazines = value;
            if (OnValueChanged != null)
            {
                OnValueChanged(value);
            }
        }
    }
}
