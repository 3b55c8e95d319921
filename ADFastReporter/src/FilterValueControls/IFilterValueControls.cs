/*
 * Defines an interface with a settable HaveParams flag, and a Flags enum whose power-of-two values
 * combine, so User | Group is 5.
 */
namespace ADFastReporter.FilterValueControls;

public interface IFilterValueControls
{
    bool HaveParams { get; set; }
}

[Flags]
public enum BaseType
{
    User = 1,
    Computer = 2,
    Group = 4,
    Contacts = 8,
    Special1 = 16,
    Special2 = 32,
    Special3 = 64,
    Special4 = 128,
    Special5 = 256
}
