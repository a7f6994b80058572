/*
 * Per-frame pipe mode logic with two states, keyed on buildingFromHandle. When idle, a left click
 * on a highlighted pipe end starts a pipe and a right click on a pipe queues its removal. When
 * building, the end under the cursor is checked and a left click queues a connect. Changes go
 * through the input action manager rather than straight into World.
 */
using UnityEngine;

public partial class PipeInteraction
{
    private unsafe void doUpdate()
    {
        World world = SystemHolder.instance.world;
        ConnectionPointBody end = CheckPipeEndUnderCursor();
        if (end)
        {
            StartHighlightingPipeEnd(end);
        }
        else
        {
            StopHighlightingPipeEnd();
        }

        // A start point freed since the click resolves to null and drops the mode back to idle.
        ConnectionPoint* from = buildingFromHandle.HasValue ? buildingFromHandle.Value.tryGet(world) : null;
        if (from == null)
        {
            buildingFromHandle = null;
            temporaryPipeBody.invalidate();

            Utils.PipeHit pipe = Utils.CheckPipeUnderCursor(mainCamera.transform.position, mainCamera.transform.forward, interactionRange, pipeLayer);
            ChangeLeftClickPrompt(end ? "(LMB) Start pipe" : "");
            ChangeRightClickPrompt(pipe.actual ? "(RMB) Remove pipe" : "");

            if (Input.GetMouseButtonDown(0) && end)
            {
                // From the next frame on, the preview runs from this end.
                buildingFromHandle = new ConnectionPointNetworkIdentifier(end.getHandle());
                temporaryPipeBody.from = end;
            }
            else if (Input.GetMouseButtonDown(1) && pipe.actual)
            {
                SystemHolder.instance.inputActionManager.add(new RemovePipeData
                {
                    point = new ConnectionPointNetworkIdentifier(pipe.closest.getHandle()),
                    refund = DEBUG_NO_COST ? InventoryItemPrototypeId.None : InventoryItemPrototypeId.Pipe,
                });
            }
            return;
        }

        UpdateCurrentPipeEndpoint();

        ConnectionPoint* to = end ? world.tryGet(end.getHandle()) : null;
        ConnectionPointBody start = temporaryPipeBody.from;
        // Mirrors NodeLogic.tryConnect's rules: opposite directions, the same fluid type and both
        // ends unlinked. It adds a length limit and a clear path that ignores both ends and their
        // owners.
        bool good = to != null &&
            to->PointPrototype.connectionType != from->PointPrototype.connectionType &&
            to->PointPrototype.staticItemType == from->PointPrototype.staticItemType &&
            world.tryGet(to->connectedTo) == null && world.tryGet(from->connectedTo) == null &&
            Vector3.Distance(start.transform.position, end.transform.position) <= maxPipeLength &&
            PipePathIsClear(new[] { start.transform, end.transform, start.node.owner.transform, end.node.owner.transform }, start.transform.position, end.transform.position);

        UpdatePipeMeshMaterial(good);
        ChangeLeftClickPrompt(good ? "(LMB) Place pipe" : "Bad placement");
        ChangeRightClickPrompt("(RMB) Cancel");

        if (Input.GetMouseButtonDown(0) && good)
        {
            SystemHolder.instance.inputActionManager.add(new ConnectPipeData
            {
                from = buildingFromHandle.Value,
                to = new ConnectionPointNetworkIdentifier(end.getHandle()),
                cost = DEBUG_NO_COST ? InventoryItemPrototypeId.None : InventoryItemPrototypeId.Pipe,
            });
            // Returns to idle whether or not the queued connect later succeeds.
            buildingFromHandle = null;
        }
        else if (Input.GetMouseButtonDown(1))
        {
            // A right click cancels without queueing anything.
            buildingFromHandle = null;
        }
    }
}
