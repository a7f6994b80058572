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
		RecipeSelector[] array = recipeButtons;
		foreach (RecipeSelector recipeSelector in array)
		{
			recipeSelector.Setup(base.gameObject);
		}
	}

	public override void Update()
	{
		ulong updateInterval = 12L;
		if ((ulong)base.gameObject.GetInstanceID() % updateInterval != SystemHolder.instance.world.data.currentTick % updateInterval)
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
