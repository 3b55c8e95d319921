namespace ADFastReporter
{
    /// <summary>
    /// Lógica de interacción para App.xaml
    /// </summary>
    public partial class App 
    {
    }
      
}
