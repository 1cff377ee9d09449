/*
 * Undoable command that sets the canvas gridding from a string parameter, redraws it with
 * GriddingManager and stores the type in the background configuration. Uodo redraws the previous
 * type, restores it in the configuration and pushes the undone type onto UndoObjectStack.
 */
namespace Gardenor.Welnovo.InkPage
{
    internal class SetGriddingCommand : RevocablerCommand
    {
        readonly InkCanvasViewModel inkCanvasViewModel;
        GriddingManager griddingManager;
        GriddingType previousType;
        GriddingType type;

        public SetGriddingCommand(InkCanvasViewModel viewModel)
        {
            inkCanvasViewModel = viewModel;
            griddingManager = new GriddingManager(viewModel.InkPageInkCanvas);
        }

        public override void Execute(object parameter) => Execute(parameter, false);

        public override void Execute(object paramter,bool isUndo)
        {
            // Captured before the change; each Execute overwrites it, so an instance remembers
            // only its latest change.
            previousType = inkCanvasViewModel.ConfiguretionModel.Background.GriddingType;
            type = Common.GriddingTypeFromString(paramter.ToString());

            griddingManager.DrawGridding(type);

            inkCanvasViewModel.ConfiguretionModel.Background.GriddingType = type;

            // isUndo is passed through to UndoCommandList unchanged.
            UndoCommandList.Add(this,isUndo);
        }

        public override void Uodo()
        {
            griddingManager.DrawGridding(previousType);
            inkCanvasViewModel.ConfiguretionModel.Background.GriddingType = previousType;

            UndoObjectStack.Push(type);
        }
    }
}
