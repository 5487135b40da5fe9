/*
 * Sorts device rows for the Ethernet connection list by the column named in SortBy, with
 * SortDirection choosing the order. Serial number and port compare as integers, the address
 * compares as parsed IP addresses, and the remaining columns compare as strings. Descending
 * results come from negating or swapping the ascending comparison.
 */
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.Helpers;
using Melvitia.Turtle.Main.Models.DeviceDetailModels;
using Melvitia.Types;
using Melvitia.Utils.CommonExtensionMethods;
using Melvitia.VisionCommon;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections
{
  public class EthernetListViewComparer : ListViewCustomComparer<DeviceModel>
  {
    public override int Compare(DeviceModel x, DeviceModel y)
    {
      try
      {
        string property_x = "";
        string property_y = "";
        switch (SortBy)
        {
          // Any SortBy value not matched below, including null, lands here and sorts by
          // Description.
          case "Description":
          default:
            property_x = x.Description;
            property_y = y.Description;
            break;
          case "DeviceSN":
            // A missing serial number counts as 0, so such devices sort as if their serial were 0.
            int int_x = x.DeviceSN ?? default;
            int int_y = y.DeviceSN ?? default;
            if (SortDirection.Equals(ListSortDirection.Ascending))
            {
              return int_x.CompareTo(int_y);
            }
            return -1 * int_x.CompareTo(int_y);
          case "Type":
            property_x = x.Type;
            property_y = y.Type;
            break;
          case "DeviceIdent.ConnIdent.Address":
            string addressX = x.DeviceIdent.ConnIdent is ConnectionIdentTcpUdpBase ? (x.DeviceIdent.ConnIdent as ConnectionIdentTcpUdpBase).Address : "1.1.1.1";
            System.Net.IPAddress ipX;
            System.Net.IPAddress ipY;
            string addressY = y.DeviceIdent.ConnIdent is ConnectionIdentTcpUdpBase ? (y.DeviceIdent.ConnIdent as ConnectionIdentTcpUdpBase).Address : "1.1.1.1";

            if (System.Net.IPAddress.TryParse(addressX, out ipX) && System.Net.IPAddress.TryParse(addressY, out ipY))
            {
              if (SortDirection.Equals(ListSortDirection.Ascending))
              {
                return ipX.Compare(ipY);
              }
              else
              {
                return ipY.Compare(ipX);
              }
            }
            // If either address fails to parse, the break reaches the string comparison with both
            // properties still empty, which returns 0 and treats the rows as equal.
            break;
          case "DeviceIdent.ConnIdent.Port":
            // Non-ConnectionIdentTcpUdpBase idents use port 0; for example, ascending ports 502
            // and 80 give a positive result, so 80 sorts first.
            int portX = x.DeviceIdent.ConnIdent is ConnectionIdentTcpUdpBase ? (x.DeviceIdent.ConnIdent as ConnectionIdentTcpUdpBase).Port : 0;
            int portY = y.DeviceIdent.ConnIdent is ConnectionIdentTcpUdpBase ? (y.DeviceIdent.ConnIdent as ConnectionIdentTcpUdpBase).Port : 0;
            if (SortDirection.Equals(ListSortDirection.Ascending))
            {
              return portX.CompareTo(portY);
            }
            return -1 * portX.CompareTo(portY);
        }
        if (SortDirection.Equals(ListSortDirection.Ascending))
        {
          return String.Compare(property_x, property_y);
        }
        return -1 * String.Compare(property_x, property_y);
      }
      catch (Exception)
      {
        // Any exception, such as a null device or a null DeviceIdent, makes the pair compare as
        // equal instead of aborting the sort.
        return 0;
      }
    }
  }
}
