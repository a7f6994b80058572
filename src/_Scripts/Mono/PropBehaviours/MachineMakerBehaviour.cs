/// <summary>
/// Movable machine maker prop whose recipe selector buttons are set up in Awake, after the base
/// setup. Every 12 ticks, staggered by instance id, it confirms that its world prop exists before
/// refreshing its socket visuals.
/// </summary>
public class MachineMakerBehaviour : PropBehaviour, IAmMovable, IOwnParts
{
	private InventoryItemPrototype lastRecipeSeen;

	public RecipeSelector[] recipeButtons;

	public MachineMakerBehaviour()
		: base(PropPrototypeId.MachineMaker)
	{
	}

	public override void Awake()
	{
		base.Awake();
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
			if (SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId.MachineMaker) == null)
			{
				return;
			}
		}
		updateVisualisation();
	}

	public PropHandle GetHandle()
	{
		return propHandle;
	}
}
