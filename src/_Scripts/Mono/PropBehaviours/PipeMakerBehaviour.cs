/// <summary>
/// Movable pipe maker prop whose recipe selector buttons are set up on enable. Every 12 ticks,
/// staggered by instance id and only while its world prop exists, it resets each button's owner
/// recipe to None and then refreshes its socket visuals.
/// </summary>
public class PipeMakerBehaviour : PropBehaviour, IAmMovable, IOwnParts
{
	public RecipeSelector[] recipeButtons;

	public PipeMakerBehaviour()
		: base(PropPrototypeId.PipeMaker)
	{
	}

	public override void OnEnable()
	{
		foreach (RecipeSelector recipeSelector in recipeButtons)
		{
			recipeSelector.Setup(gameObject);
		}
	}

	public override void Update()
	{
		ulong updateInterval = 12;
		if ((ulong)gameObject.GetInstanceID() % updateInterval != SystemHolder.instance.world.data.currentTick % updateInterval)
		{
			return;
		}
		unsafe
		{
			if (SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId.PipeMaker) == null)
			{
				return;
			}
		}
		foreach (RecipeSelector recipeSelector in recipeButtons)
		{
			recipeSelector.setOwnerRecipe(InventoryItemPrototypeId.None);
		}
		updateVisualisation();
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
