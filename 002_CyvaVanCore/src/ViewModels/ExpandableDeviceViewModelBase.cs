/*
 * Base for device view models that can open a detail page, with expand and go-back commands on top
 * of the navigation service taken at construction. Expanding navigates to a page key derived from
 * the runtime type name and passes the view model itself as the navigation parameter. Subclasses
 * can override the can-execute checks and actions, and the parametrized variant ignores its
 * argument by default.
 */
using System;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.Services;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels
{
    public class ExpandableDeviceViewModelBase : DeviceViewModelBase
    {
        private INavigationService navigation;

        public ExpandableDeviceViewModelBase(DeviceInstance instance, IAppCommonServices appCommonServices)
            : base(instance, appCommonServices)
        {
            navigation = appCommonServices.Navigation;

            // CanExpand and CanExpandParametrized serve as the commands' can-execute predicates,
            // so an override that returns false disables the matching command.
            ExpandCommand = new RelayCommand(Expand, CanExpand);
            ExpandParametrizedCommand = new RelayCommand<object>(ExpandParametrized, CanExpandParametrized);

            GoBackCommand = new RelayCommand(GoBack);
        }

        public RelayCommand ExpandCommand { get; private set; }

        public RelayCommand<object> ExpandParametrizedCommand { get; private set; }

        public RelayCommand GoBackCommand { get; private set; }

        /// <summary>
        /// Code-side entry that applies the same CanExpand check the command uses before expanding.
        /// </summary>
        public void TryExpand()
        {
            if (CanExpand())
            {
                Expand();
            }
        }

        protected virtual void GoBack()
        {
            navigation.GoBack();
        }

        protected virtual bool CanExpand()
        {
            return true;
        }

        protected virtual void Expand()
        {
            // Replace removes every occurrence, not only a suffix; for example this base type
            // itself, ExpandableDeviceViewModelBase, would give the key "ExpandableDeviceBase".
            var name = GetType().Name.Replace("ViewModel", string.Empty);
            navigation.NavigateTo(name, this);
        }

        protected virtual void ExpandParametrized(object value)
        {
            // The argument is discarded, so by default this does exactly what ExpandCommand does.
            Expand();
        }

        protected virtual bool CanExpandParametrized(object value)
        {
            return true;
        }
    }
}
