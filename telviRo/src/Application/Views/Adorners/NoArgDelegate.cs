namespace telviRo.Application.Views.Adorners
{
   /// <summary>
   /// Delegate declaration without arguments.
   /// </summary>
   internal delegate void NoArgDelegate();
}
