public class PipeMakerBehaviour : PropBehaviour, IAmMovable, IOwnParts
{
	public RecipeSelector[] recipeButtons;

	public PipeMakerBehaviour()
		: base(PropPrototypeId.PipeMaker)
	{
	}

	public override void OnEnable()
	{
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
			if (SystemHolder.instance.world.tryGet(propHandle, PropPrototypeId.PipeMaker) == null)
			{
				return;
			}
		}
		RecipeSelector[] array = recipeButtons;
		foreach (RecipeSelector recipeSelector in array)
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
