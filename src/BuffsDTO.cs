/*
 * Holds the player's buffs keyed by BuffType and is filled through IDictDAO, which reports the
 * enum as field names and BuffDTO as the value type.
 */
using System;
using System.Collections.Generic;

public class BuffsDTO : IDictDAO
{
    /// <summary>
    /// Static, so the last non-null net passed to the setter decides it for all instances; it is
    /// true when that net's item is worth gems.
    /// </summary>
    public static bool netForGemes;

	public int now;

	private readonly Dictionary<BuffType, BuffDTO> buffs = new Dictionary<BuffType, BuffDTO>();

    public BuffsDTO()
    {
    }

    public Dictionary<BuffType, BuffDTO> get()
    {
        return buffs;
    }

    public NetBuffDTO net
    {
        get
        {
            // Throws KeyNotFoundException if no net entry was set, and yields null if the stored
            // entry isn't a NetBuffDTO.
            return buffs[BuffType.net] as NetBuffDTO;
        }

        set
        {
            buffs[BuffType.net] = value;
            if (value != null)
            {
                netForGemes = value.item._Worth.Get(Currency.Gems) > 0;
            }
        }
    }

    Type IDictDAO.getDictFieldNames()
    {
        return typeof(BuffType);
    }

    Type IDictDAO.getDictValueType()
    {
        return typeof(BuffDTO);
    }

    void IDictDAO.setField(Enum fieldName, object value)
    {
        // Because of "as", a value that isn't a BuffDTO is stored as null.
        buffs[(BuffType)fieldName] = value as BuffDTO;
    }
}
