/*
 * Saves the canvas through SaveManager in the SaveType whose name matches the parameter's string,
 * or as PNG when no name matches.
 */
namespace Gardenor.Welnovo.InkPage
{
    internal class SaveCommand : IrrevocableCommand
    {
        private InkCanvasViewModel inkCanvasViewModel;

        public SaveCommand(InkCanvasViewModel viewModel)
        {
            this.inkCanvasViewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            SaveType saveType = SaveType.PNG;

            // Compares names; the last matching value wins, and with no match the PNG default
            // stays.
            foreach (var type in System.Enum.GetValues(typeof(SaveType)))
            {
                if (type.ToString() == parameter.ToString())
                {
                    saveType = (SaveType)type;
                }
            }

            SaveManager saveManager = new SaveManager();
            saveManager.SaveType = saveType;
            saveManager.Save(this.inkCanvasViewModel.InkPageInkCanvas);
        }
    }
}
