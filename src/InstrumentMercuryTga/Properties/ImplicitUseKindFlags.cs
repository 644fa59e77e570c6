using System;

namespace CalroVex.InstrumentMercuryTga.Properties
{
    /// <summary>
    /// Indicates the usage of elements in usage scenarios e.g. access from XAML markup.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines access, assignment and fixed-signature instantiation, giving the value
        /// 7 (1 | 2 | 4).
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Element access (access to public field, public property value, event subscribe)
        /// </summary>
        Access = 1,

        /// <summary>
        /// Element assignment to value
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Element instantiation with constructor, which signature is known during compile time
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Element instantiation with constructor, which signature is not known during compile time
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }

    /// <summary>
    /// Specify what is considered used implicitly when marked with an implicit-use attribute
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default is an alias of Itself, so both have the value 1.
        /// </summary>
        Default = Itself,
        Itself = 1,

        /// <summary>
        /// Members of entity marked with attribute are considered used
        /// </summary>
        Members = 2,

        /// <summary>
        /// WithMembers has the value 3 (1 | 2): the element itself plus its members.
        /// </summary>
        WithMembers = Itself | Members
    }
}
