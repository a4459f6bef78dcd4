using System;
using Newtonsoft.Json;

namespace WiiBalanceScale
{
    /// <summary>
    /// No AttributeUsage is given, so any target accepts this attribute.
    /// </summary>
    sealed class DataContract : System.Attribute
    {
    }

    /// <summary>
    /// Carries no state; only its presence on a member matters.
    /// </summary>
    sealed class DataMember : System.Attribute
    {
    }

}
