/*
 * Carries the backend's goldpack and subscription lists, which the payments system casts to IAP
 * and registers with the store.
 */
using System.Collections.Generic;

public class PurchasablesDTO
{
    public List<GoldpackDTO> goldpacks;
    public List<SubscribtionDTO> subscriptions;
}
