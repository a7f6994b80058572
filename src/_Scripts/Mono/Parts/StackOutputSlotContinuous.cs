/// <summary>
/// Declares no members of its own beyond StackOutputSlot.
/// </summary>
public class StackOutputSlotContinuous : StackOutputSlot
{
}
