using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Drarivan.ImagXpressSdk
{
	/// <summary>
	/// Default context menu shown for an ImageXView.
	/// </summary>
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class ImagXpressDefaultContextMenu : ContextMenu
    {
        /// <summary>
        ///		
        ///Default Constructor. Loads the Default ImagXpress-specific Context Menu
        ///using the LoadContextMenu function.
        /// </summary>
        public ImagXpressDefaultContextMenu()
        {
            // The items are built once per instance and reused on every popup.
            LoadContextMenu();
        }

        private MenuItem menuItemZoomMain;
        private MenuItem menuItemZoom25;
        private MenuItem menuItemZoom50;
        private MenuItem menuItemZoom100;
        private MenuItem menuItemZoom200;
        private MenuItem menuItemZoom300;
        private MenuItem menuItemZoom400;
        private MenuItem menuItemZoom500;
        private MenuItem menuItemZoomBestFit;
        private MenuItem menuItemZoomFitToWidth;
        private MenuItem menuItemZoomFitToHeight;
        private MenuItem menuItemDither;
        private MenuItem menuItemAntialias;
        private MenuItem menuItemSmooth;
        private MenuItem menuItemImageInfo;


        /// <summary>
        ///		
        ///This function is called in the constructor to initialize the
        ///contextmenu and also attach delegate functions to the popup events.
        /// </summary>
        private void LoadContextMenu()
        {
            menuItemZoomMain = new MenuItem("Zoom");
            menuItemZoom25 = new MenuItem("25%", new EventHandler(menuItemZoom25_Click));
            menuItemZoom50 = new MenuItem("50%", new EventHandler(menuItemZoom50_Click));
            menuItemZoom100 = new MenuItem("100%", new EventHandler(menuItemZoom100_Click));
            menuItemZoom200 = new MenuItem("200%", new EventHandler(menuItemZoom200_Click));
            menuItemZoom300 = new MenuItem("300%", new EventHandler(menuItemZoom300_Click));
            menuItemZoom400 = new MenuItem("400%", new EventHandler(menuItemZoom400_Click));
            menuItemZoom500 = new MenuItem("500%", new EventHandler(menuItemZoom500_Click));
            menuItemZoomBestFit = new MenuItem("Best Fit", new EventHandler(menuItemZoomBestFit_Click));
            menuItemZoomFitToWidth = new MenuItem("Fit To Width", new EventHandler(menuItemZoomFitToWidth_Click));
            menuItemZoomFitToHeight = new MenuItem("Fit To Height", new EventHandler(menuItemZoomFitToHeight_Click));
            menuItemDither = new MenuItem("Dither", new EventHandler(menuItemDither_Click));
            menuItemAntialias = new MenuItem("Antialias", new EventHandler(menuItemAntialias_Click));
            menuItemSmooth = new MenuItem("Smooth", new EventHandler(menuItemSmooth_Click));
            menuItemImageInfo = new MenuItem("Image Info", new EventHandler(menuItemImageInfo_Click));

            // One menu instance can serve several views, so checked states are read from
            // SourceControl on each popup rather than stored when the menu is built.
            this.Popup += 
                new EventHandler(this.default_Popup);
            menuItemZoomMain.Popup += 
                new EventHandler(this.menuItemZoomMain_Popup);


            // Add the zoom menu items to the zoom menu!
            menuItemZoomMain.MenuItems.Add(menuItemZoom25);
            menuItemZoomMain.MenuItems.Add(menuItemZoom50);
            menuItemZoomMain.MenuItems.Add(menuItemZoom100);
            menuItemZoomMain.MenuItems.Add(menuItemZoom200);
            menuItemZoomMain.MenuItems.Add(menuItemZoom300);
            menuItemZoomMain.MenuItems.Add(menuItemZoom400);
            menuItemZoomMain.MenuItems.Add(menuItemZoom500);
            // In Windows Forms, a MenuItem whose text is "-" is drawn as a separator line.
            menuItemZoomMain.MenuItems.Add(new MenuItem("-"));
            menuItemZoomMain.MenuItems.Add(menuItemZoomBestFit);
            menuItemZoomMain.MenuItems.Add(menuItemZoomFitToWidth);
            menuItemZoomMain.MenuItems.Add(menuItemZoomFitToHeight);
            
            // Add all the menu items to the context menu!
            MenuItems.Add(menuItemZoomMain);
            MenuItems.Add(menuItemDither);
            MenuItems.Add(menuItemAntialias);
            MenuItems.Add(menuItemSmooth);
            MenuItems.Add(new MenuItem("-"));
            MenuItems.Add(menuItemImageInfo);

        }

        /// <summary>
        ///		
        ///This fuction is the delegate for the contextmenu popup event.
        ///This fuction will make the correct menu items checked or not checked
        ///as soon as the context menu drops down.
        /// </summary>
        private void default_Popup(object sender, EventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;

            // Get the ImageXView object corresponding to the current
            // context menu. 
            ImageXView imageXViewCurrent = menu.SourceControl as ImageXView;

            // When the source is not an ImageXView, the items keep whatever states they had from
            // the previous popup.
            if (imageXViewCurrent != null)
            {
                // if the ImageXView object exists, we'll check off the
                // menu items that are 'checked'
                menuItemDither.Checked = imageXViewCurrent.Dithered;
                menuItemAntialias.Checked = imageXViewCurrent.Antialias;
                menuItemSmooth.Checked = imageXViewCurrent.Smoothing;
                menuItemImageInfo.Enabled = imageXViewCurrent.Image != null;
            }
        }

        /// <summary>
        ///		
        ///This function is the delegate for the menuItemDither. It toggles the Dithered
        ///property of the ImageXView.
        /// </summary>
        private void menuItemDither_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // GetContextMenu walks up to the owning ContextMenu, so this also works for items
            // nested under the Zoom submenu.
            ContextMenu menu = item.GetContextMenu();

            // Get the ImageXView object corresponding to the current
            // context menu. 
            ImageXView imageXViewCurrent = menu.SourceControl as ImageXView;
            if (imageXViewCurrent != null)
            {
                // if the ImageXView object exists, we'll toggle the
                // dithering property.
                imageXViewCurrent.Dithered = !(item.Checked);
            }
        }

        /// <summary>
        ///		
        ///This function is the delegate for the menuItemAntialias. It toggles the Antialias
        ///property of the ImageXView.
        /// </summary>
        private void menuItemAntialias_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            ContextMenu menu = item.GetContextMenu();

            // Get the ImageXView object corresponding to the current
            // context menu. 
            ImageXView imageXViewCurrent = menu.SourceControl as ImageXView;

            if (imageXViewCurrent != null)
            {
                // if the ImageXView object exists, we'll toggle the
                // antialias property
                imageXViewCurrent.Antialias = !(item.Checked);
            }
        }

        /// <summary>
        ///		
        ///This function is the delegate for the menuItemSmooth. It toggles the Smoothing
        ///property of the ImageXView.
        /// </summary>	
        private void menuItemSmooth_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            ContextMenu menu = item.GetContextMenu();

            // Get the ImageXView object corresponding to the current
            // context menu. 
            ImageXView imageXViewCurrent = menu.SourceControl as ImageXView;

            if (imageXViewCurrent != null)
            {
                // if the ImageXView object exists, we'll toggle the
                // smooth property
                imageXViewCurrent.Smoothing = !(item.Checked);
            }
        }

        private void menuItemImageInfo_Click(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            ContextMenu menu = item.GetContextMenu();
            ImageXView imageXViewCurrent = menu.SourceControl as ImageXView;
            if (imageXViewCurrent != null)
            {
                imageXViewCurrent.ShowImageInfo();
            }
        }
        /// <summary>
        ///		
        ///This function is the delegate for the Zoom MenuItems popup. It displays a check 
        ///right next to the menu item corresponding to the current zooming level.
        /// </summary>
        private void menuItemZoomMain_Popup(object sender, EventArgs e)
        {
            MenuItem menu = (MenuItem)sender;
            // The Zoom item sits inside the context menu, so the source view is found through its
            // owning ContextMenu.
            ContextMenu contextMenu = menu.GetContextMenu();

            // Get the ImageXView object corresponding to the current
            // context menu.
            ImageXView imageXViewCurrent = contextMenu.SourceControl as ImageXView;

            if (imageXViewCurrent != null)
            {
                AutoResizeType autoResizeCurrent = imageXViewCurrent.AutoResize;
                // The percent is truncated, not rounded. A factor of 0.25 gives 25 and checks the
                // 25% item, but 0.333 gives 33 and 0.999 gives 99, so no item is checked for
                // either.
                double zoomFactor = (imageXViewCurrent.ZoomFactor * 100);

                int currentZoomPercent = (int)zoomFactor;

                // Every check is cleared first, so at most one zoom or fit item is left checked
                // after this popup.
                menuItemZoom25.Checked = false;
                menuItemZoom50.Checked = false;
                menuItemZoom100.Checked = false;
                menuItemZoom200.Checked = false;
                menuItemZoom300.Checked = false;
                menuItemZoom400.Checked = false;
                menuItemZoom500.Checked = false;
                menuItemZoomBestFit.Checked = false;
                menuItemZoomFitToWidth.Checked = false;
                menuItemZoomFitToHeight.Checked = false;

                // A fit mode takes priority over the zoom factor. Only the remaining modes, such
                // as CropImage and ResizeImage, fall through to the percent test.
                switch (autoResizeCurrent)
                {
                    case AutoResizeType.BestFit:
                        menuItemZoomBestFit.Checked = true;
                        break;
                    case AutoResizeType.FitWidth:
                        menuItemZoomFitToWidth.Checked = true;
                        break;
                    case AutoResizeType.FitHeight:
                        menuItemZoomFitToHeight.Checked = true;
                        break;
                    // A percent that is not one of the listed values leaves every item unchecked.
                    default:
                        switch (currentZoomPercent)
                        {
                            case 25:
                                menuItemZoom25.Checked = true;
                                break;
                            case 50:
                                menuItemZoom50.Checked = true;
                                break;
                            case 100:
                                menuItemZoom100.Checked = true;
                                break;
                            case 200:
                                menuItemZoom200.Checked = true;
                                break;
                            case 300:
                                menuItemZoom300.Checked = true;
                                break;
                            case 400:
                                menuItemZoom400.Checked = true;
                                break;
                            case 500:
                                menuItemZoom500.Checked = true;
                                break;
                        }
                        break;
                }
            }
        }


        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to 25% function requested by the context menu.
        /// </summary>
        private void menuItemZoom25_Click(object sender, EventArgs e)
        {
            Zoom(sender, e, 25);
        }
        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to 50% function requested by the context menu.
        /// </summary>
        private void menuItemZoom50_Click(object sender, EventArgs e)
        {
            Zoom(sender, e, 50);
        }

        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to 100% function requested by the context menu.
        /// </summary>
        private void menuItemZoom100_Click(object sender, EventArgs e)
        {
            Zoom(sender, e, 100);
        }
        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to 200% function requested by the context menu.
        /// </summary>
        private void menuItemZoom200_Click(object sender, EventArgs e)
        {
            Zoom(sender, e, 200);
        }

        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to 300% function requested by the context menu.
        /// </summary>
        private void menuItemZoom300_Click(object sender, EventArgs e)
        {
            Zoom(sender, e, 300);
        }
        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to 400% function requested by the context menu.
        /// </summary>
        private void menuItemZoom400_Click(object sender, EventArgs e)
        {
            Zoom(sender, e, 400);
        }
        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to 500% function requested by the context menu.
        /// </summary>
        private void menuItemZoom500_Click(object sender, EventArgs e)
        {
            Zoom(sender, e, 500);
        }

        private void Zoom(object sender, EventArgs e, int percent)
        {
            MenuItem item = sender as MenuItem;
            ContextMenu menu = item.GetContextMenu();

            ImageXView imageXViewCurrent = menu.SourceControl as ImageXView;

            if (imageXViewCurrent != null)
            {
				// Added this switch to make sure that the AutoResizeType is 'Crop'
				switch(imageXViewCurrent.AutoResize)
				{
					case AutoResizeType.BestFit:
					case AutoResizeType.FitWidth:
					case AutoResizeType.FitHeight:
					case AutoResizeType.ResizeImage:
						imageXViewCurrent.AutoResize = AutoResizeType.CropImage;
						break;
				}

                // Listed percents map to exact literals. The default branch computes percent /
                // 100, so 150 gives 1.5. Every caller in this class passes a listed value.
                switch (percent)
                {
                    case 25:
                        imageXViewCurrent.ZoomFactor = 0.25;
                        break;
                    case 50:
                        imageXViewCurrent.ZoomFactor = 0.5;
                        break;
                    case 100:
                        imageXViewCurrent.ZoomFactor = 1;
                        break;
                    case 200:
                        imageXViewCurrent.ZoomFactor = 2;
                        break;
                    case 300:
                        imageXViewCurrent.ZoomFactor = 3;
                        break;
                    case 400:
                        imageXViewCurrent.ZoomFactor = 4;
                        break;
                    case 500:
                        imageXViewCurrent.ZoomFactor = 5;
                        break;
                    default:
                        imageXViewCurrent.ZoomFactor = (float)(percent / 100D);
                        break;
                }
            }
        }

        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to BestFit function requested by the context menu.
        /// </summary>
        private void menuItemZoomBestFit_Click(object sender, EventArgs e)
        {
            AutoSize(sender, e, AutoResizeType.BestFit);
        }
        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to FitToWidth function requested by the context menu.
        /// </summary>
        private void menuItemZoomFitToWidth_Click(object sender, EventArgs e)
        {
            AutoSize(sender, e, AutoResizeType.FitWidth);
        }
        /// <summary>
        ///		
        ///This function is the delegate for the Zoom to FitToHeight function requested by the context menu.
        /// </summary>
        private void menuItemZoomFitToHeight_Click(object sender, EventArgs e)
        {
            AutoSize(sender, e, AutoResizeType.FitHeight);
        }

        private void AutoSize(object sender, EventArgs e, AutoResizeType autoSize)
        {
            MenuItem item = sender as MenuItem;
            ContextMenu menu = item.GetContextMenu();

            ImageXView imageXViewCurrent = menu.SourceControl as ImageXView;

            if (imageXViewCurrent != null)
            {
                // Only the fit mode is set. The zoom factor is left for the view to derive from
                // the mode.
                imageXViewCurrent.AutoResize = autoSize;
            }
        }
    }
}
