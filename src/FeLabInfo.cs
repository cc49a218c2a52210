/*
 * Supplies the plugin metadata that Grasshopper reads from a GH_AssemblyInfo subclass: the
 * assembly's name, version, author fields and a short description, each returned as a fixed
 * string.
 */
using System;
using Grasshopper.Kernel;

public class FeLabInfo : GH_AssemblyInfo
{
    public override string Name
    {
        get
        {
            return "FeLab";
        }
    }

    public override string Version
    {
        get
        {
            return "1.0.0";
        }
    }

    public override string AuthorName
    {
        get
        {
            return "Your Name";
        }
    }

    public override string AuthorContact
    {
        get
        {
            return "your@email.com";
        }
    }

    public override string Description
    {
        get
        {
            return "Mesh UV tools";
        }
    }
}
