/*
 * Plain data holder of eight public string fields, with no logic.
 */
using System;

public class MobileMeshDTO
{
    public String path, z;
    public String wxAmp, wxFreq, wxSpeed;
    public String wyAmp, wyFreq, wySpeed;
}
