/*
 * Wraps a PasswordBox in a Decorator and copies its text into a two-way Password dependency
 * property, so a binding can both read and set the password.
 */
using System.Windows;
using System.Windows.Controls;

namespace SPConfig
{
    /// <summary>
    /// A PasswordBox whose password can be bound: PasswordBox.Password is no dependency property.
    /// </summary>
    public class BindablePasswordBox : Decorator
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(BindablePasswordBox),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordPropertyChanged));

        /// <summary>
        /// True only while the box's own edit is being copied into Password, so the callback skips
        /// writing the same text back into the box.
        /// </summary>
        private bool changing;

        public BindablePasswordBox()
        {
            PasswordBox box = new PasswordBox();
            box.PasswordChanged += (sender, e) =>
            {
                changing = true;
                Password = box.Password;
                changing = false;
            };
            Child = box;
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        private static void OnPasswordPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BindablePasswordBox bindable = (BindablePasswordBox)d;
            // A value set by a binding or by code reaches the box here; null becomes an empty
            // password.
            if (!bindable.changing)
            {
                ((PasswordBox)bindable.Child).Password = (string)e.NewValue ?? "";
            }
        }
    }
}
