using System;
using System.Reflection;
using ViewModels;

namespace DeviceInfoExample
{
    /// <summary>
    /// Prints each device detail that DeviceInfoViewModel shows, with its name, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var viewModel = new DeviceInfoViewModel();

            foreach (PropertyInfo detail in typeof(DeviceInfoViewModel).GetProperties())
            {
                Console.WriteLine("{0}: {1}", detail.Name, detail.GetValue(viewModel));
            }
        }
    }
}
