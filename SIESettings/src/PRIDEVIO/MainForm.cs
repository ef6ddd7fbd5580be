/*
 * Builds a four-tab settings window and keeps its tab buttons, tab pages, saved window geometry
 * and rotating web banner in step. The constructor puts four image buttons with translated labels
 * into panel4 and four user controls into panel2, paired by array index (0 devices, 1 reporting, 2
 * settings, 3 about). Clicking a button or its label goes through userCheckBox_Click to
 * DisplayUserControl, which shows one page, records currentVisibleControl for the Apply button and
 * rebuilds hidden shortcut menu items. When the trial has run out, only the About page stays
 * usable. Window geometry is written to ApplicationSettings on closing and read back on Load, and
 * a timer fetches a list of banner URLs once on a worker thread, then cycles through them in
 * webBrowser1.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.IO;
using System.Text;

using System.Diagnostics;

namespace PRIDEVIO
{
    using Languages;

    public partial class MainForm : Form
	{		
	    /// <summary>
	    /// Filled by GetAdvertisementLinks on the worker thread and read by timerRefreshAdds_Tick;
	    /// every entry is an absolute http or https URL.
	    /// </summary>
	    private List<String> addUrls = new List<string>();


	    /// <summary>
	    /// Order matters here: the image lists, panels and buttons used below come from
	    /// InitializeComponent, and userControls must exist before the buttons are checked or
	    /// DisplayOnlyAbout runs.
	    /// </summary>
	    public MainForm()
		{
		    // init for translation process
            LanguagesManager langMgr = LanguagesManager.GetInstance();
			
			InitializeComponent();
			
			// The buttons registered for translation are created by InitializeComponent, so this
			// call has to come after it.
			RegisterForTranslation();
			
			// Index i of this array pairs with userControls[i] and with the label order used in
			// userCheckBox_Click, so the four entries must stay in the order devices, reporting,
			// settings, about.
			this.userCheckBoxes = new CheckBox[4];
			
			// ImageIndex 0 selects the first image of the list, the one keyed
			// "devices_disabled.bmp" in the designer.
			this.userCheckBoxes[0] = new SiECheckBox();
			this.userCheckBoxes[0].ImageList = imageListDevicesButton;
			this.userCheckBoxes[0].ImageIndex = 0;
			this.userCheckBoxes[0].Location = new System.Drawing.Point(0, 0);
			// Every button is 96 pixels wide but they are placed 94 apart (0, 94, 188, 282), so
			// each pair of neighbours overlaps by 2 pixels.
			this.userCheckBoxes[0].Size = new System.Drawing.Size(96, 79);
			this.userCheckBoxes[0].TabIndex = 2;

		    // adaugam label-ul
		    this.deviceLabel = new Label();
		    // The zero width is only a starting value; with AutoSize on, the width follows the
		    // text, and that width is what the centering below uses.
		    this.deviceLabel.Size = new System.Drawing.Size(0, 23);
		    this.deviceLabel.AutoSize = true;

		    // tell language manager to register the label
		    langMgr.RegisterItem("Main.Devices", this.deviceLabel, "Text");
		    // set initial text
		    this.deviceLabel.Text = langMgr.Translate("Main", "Devices");

		    // mare atentie la asta! fara aceasta proprietate label-ul va pune un dreptunghi in spate!
		    this.deviceLabel.BackColor = Color.Transparent;

		    // trebuie sa adaugam label-ul in control-ul cu iconita
            this.userCheckBoxes[0].Controls.Add(this.deviceLabel);

		    // set the position of the labels
		    int xpos = this.userCheckBoxes[0].Width / 2 - this.deviceLabel.Width / 2;
		    // Centres the label horizontally in the button: a 50-pixel label gives xpos = 96 / 2 -
		    // 50 / 2 = 23, and y 60 puts it near the bottom of the 79-pixel button.
		    this.deviceLabel.Location = new Point(xpos, 60);

		    this.panel4.Controls.Add(this.userCheckBoxes[0]);
		    // The label gets the same handler further down, so a click on the text also switches
		    // the tab.
		    this.userCheckBoxes[0].Click += new EventHandler(userCheckBox_Click);
		    // Button appearance with a flat style and a zero border makes the check box draw as a
		    // frameless image button that stays down while it is checked.
		    this.userCheckBoxes[0].Appearance = Appearance.Button;
		    this.userCheckBoxes[0].FlatStyle = FlatStyle.Flat;
		    this.userCheckBoxes[0].FlatAppearance.BorderSize = 0;

		    // add resize handle
		    this.deviceLabel.SizeChanged 
                += new EventHandler(this.deviceLabel_SizeChanged);
		    // add click
		    this.deviceLabel.Click += new EventHandler(userCheckBox_Click);



		    // The Reporting button repeats the Devices pattern at x 94 and is paired with
		    // userControls[1].
		    this.userCheckBoxes[1] = new SiECheckBox();
		    this.userCheckBoxes[1].ImageList = imageListReportingButton;
		    this.userCheckBoxes[1].ImageIndex = 0;
		    this.userCheckBoxes[1].Location = new System.Drawing.Point(94, 0);
		    this.userCheckBoxes[1].Size = new System.Drawing.Size(96, 79);
		    this.userCheckBoxes[1].TabIndex = 3;

		    // adaugam label-ul
		    this.reportingLabel = new Label();
		    this.reportingLabel.AutoSize = true;

		    // tell language manager to register the label
		    langMgr.RegisterItem("Main.Reporting", this.reportingLabel, "Text");
		    // set initial text
		    this.reportingLabel.Text = langMgr.Translate("Main", "Reporting");

		    // mare atentie la asta! fara aceasta proprietate label-ul va pune un dreptunghi in spate!
		    this.reportingLabel.BackColor = Color.Transparent;

		    // trebuie sa adaugam label-ul in control-ul cu iconita
		    this.userCheckBoxes[1].Controls.Add(this.reportingLabel);

		    // set the position of the labels
		    xpos = this.userCheckBoxes[1].Width / 2 - this.reportingLabel.Width / 2;
		    this.reportingLabel.Location = new Point(xpos, 60);

		    this.panel4.Controls.Add(this.userCheckBoxes[1]);
		    this.userCheckBoxes[1].Click += new EventHandler(this.userCheckBox_Click);
		    this.userCheckBoxes[1].Appearance = Appearance.Button;
		    this.userCheckBoxes[1].FlatStyle = FlatStyle.Flat;
		    this.userCheckBoxes[1].FlatAppearance.BorderSize = 0;

		    // add resize handle
		    this.reportingLabel.SizeChanged 
                += new EventHandler(this.reportingLabel_SizeChanged);
		    // add click
		    this.reportingLabel.Click += new EventHandler(this.userCheckBox_Click);

		    // The Settings button follows the same pattern at x 188 and is paired with
		    // userControls[2].
		    this.userCheckBoxes[2] = new SiECheckBox();
		    this.userCheckBoxes[2].ImageList = imageListSettingsButton;
		    this.userCheckBoxes[2].ImageIndex = 0;
		    this.userCheckBoxes[2].Location = new System.Drawing.Point(188, 0);
		    this.userCheckBoxes[2].Size = new System.Drawing.Size(96, 79);
		    this.userCheckBoxes[2].TabIndex = 4;

		    // adaugam label-ul
		    this.settingsLabel = new Label();
		    this.settingsLabel.AutoSize = true;

		    // tell language manager to register the label
		    langMgr.RegisterItem("Main.Settings", this.settingsLabel, "Text");
		    // set initial text
		    this.settingsLabel.Text = langMgr.Translate("Main", "Settings");

		    // mare atentie la asta! fara aceasta proprietate label-ul va pune un dreptunghi in spate!
		    this.settingsLabel.BackColor = Color.Transparent;

		    // trebuie sa adaugam label-ul in control-ul cu iconita
		    this.userCheckBoxes[2].Controls.Add(this.settingsLabel);

		    // set the position of the labels
		    xpos = this.userCheckBoxes[2].Width / 2 - this.settingsLabel.Width / 2;
		    this.settingsLabel.Location = new Point(xpos, 60);


		    this.userCheckBoxes[2].Click += new EventHandler(this.userCheckBox_Click);
		    this.userCheckBoxes[2].Appearance = Appearance.Button;
		    this.userCheckBoxes[2].FlatStyle = FlatStyle.Flat;
		    this.userCheckBoxes[2].FlatAppearance.BorderSize = 0;
		    this.panel4.Controls.Add(this.userCheckBoxes[2]);

		    // add resize handle
		    this.settingsLabel.SizeChanged 
                += new EventHandler(this.settingsLabel_SizeChanged);
		    // add click
		    this.settingsLabel.Click += new EventHandler(this.userCheckBox_Click);

		    // The About button follows the same pattern at x 282 and is paired with
		    // userControls[3]; its right edge is used below to place the menu background.
		    this.userCheckBoxes[3] = new SiECheckBox();
		    this.userCheckBoxes[3].ImageList = imageListAboutButton;
		    this.userCheckBoxes[3].ImageIndex = 0;
		    this.userCheckBoxes[3].Location = new System.Drawing.Point(282, 0);
		    this.userCheckBoxes[3].Size = new System.Drawing.Size(96, 79);
		    this.userCheckBoxes[3].TabIndex = 5;
		    
		    // adaugam label-ul
		    this.aboutLabel = new Label();
		    this.aboutLabel.AutoSize = true;

		    // tell language manager to register the label
		    langMgr.RegisterItem("Main.About", this.aboutLabel, "Text");
		    // set initial text
		    this.aboutLabel.Text = langMgr.Translate("Main", "About");

		    // mare atentie la asta! fara aceasta proprietate label-ul va pune un dreptunghi in spate!
		    this.aboutLabel.BackColor = Color.Transparent;

		    // trebuie sa adaugam label-ul in control-ul cu iconita
		    this.userCheckBoxes[3].Controls.Add(this.aboutLabel);

		    // set the position of the labels
		    xpos = this.userCheckBoxes[3].Width / 2 - this.aboutLabel.Width / 2;
		    this.aboutLabel.Location = new Point(xpos, 60);

		    this.userCheckBoxes[3].TextAlign = ContentAlignment.BottomCenter;
		    this.panel4.Controls.Add(this.userCheckBoxes[3]);
		    this.userCheckBoxes[3].Click += new EventHandler(this.userCheckBox_Click);
		    this.userCheckBoxes[3].Appearance = Appearance.Button;
		    this.userCheckBoxes[3].FlatStyle = FlatStyle.Flat;
		    this.userCheckBoxes[3].FlatAppearance.BorderSize = 0;

		    // add resize handle
		    this.aboutLabel.SizeChanged 
                += new EventHandler(this.aboutLabel_SizeChanged);
		    // add click
		    this.aboutLabel.Click += new EventHandler(this.userCheckBox_Click);
            
            // Creates the four pages and shows page 0. Everything after this point, including the
            // license branch, indexes userControls.
            InitializeUserControls();

		    // Setting Checked here does not raise Click, so it does not go through
		    // userCheckBox_Click.
		    this.userCheckBoxes[0].Checked = true;
		    if (!LicenseManager.GetAppRegistered())
		    {
		        // The value is unsigned, so the check below is true only when the count is 0.
		        uint remainingDays = LicenseManager.GetAppRemainingDays();
		        if (remainingDays < 1)
		        {
		            // An expired trial sets the static flag, disables Apply and leaves only About
		            // usable. The return skips the changelog, the header rescaling, the banner
		            // timer and the final DisplayUserControl call.
		            WasExpired = true;
		            this.btnApply.Enabled = false;
		            this.DisplayOnlyAbout();
                    return;
		        }
		    }

		    LiveUpdaterRegistry lur = new LiveUpdaterRegistry();
            if (lur.ShowChangelog)
		    {
		        // ShowDialog is modal, so the constructor waits here until the changelog window is
		        // closed, before the main form is shown.
		        ChangeLog c = new ChangeLog();
		        c.ShowDialog();
		    }

		    // re-scalam panel4 ca altfel se vede un pic de albastru
		    float fact = 86f / panel4.Height;
		    // The factor brings panel4 back to 86 pixels high: if it has grown to 107, fact is
		    // about 0.80. Scale also scales the controls inside panel4.
		    panel4.Scale(new SizeF(1f, fact));

		    // repozitionam graphics-urile
		    this.pictureBoxMenuBackground.Location = new Point
                (this.userCheckBoxes[3].Location.X + this.userCheckBoxes[3].Size.Width - 5,
                    this.pictureBoxMenuBackground.Location.Y);

            // The browser gets the same vertical factor and the same location as the background
            // image, so once it is visible it covers that image.
            this.webBrowser1.Scale(new SizeF(1f, fact));
            webBrowser1.Location = this.pictureBoxMenuBackground.Location;

            // facem browser-ul invizibil
            this.webBrowser1.Visible = false;

            // Starts the banner cycle. The first tick comes after the designer interval of 5000
            // ms, and the interval stays at that value until the first navigation.
            this.timerRefreshAdds.Enabled = true;     

            // Shows page 0 again after the header changes, which keeps currentVisibleControl at 0
            // to match the checked first button and rebuilds the shortcut menu.
            DisplayUserControl(0);
		}// end of MainForm();
		

		// event handler pentru device label
		void deviceLabel_SizeChanged(object sender, EventArgs e)
		{
		    // Re-centres the label whenever its size changes, for example when LanguagesManager
		    // rewrites its registered Text in another language.
		    int xpos = this.userCheckBoxes[0].Width / 2 - this.deviceLabel.Width / 2;
		    this.deviceLabel.Location = new Point(xpos, 60);
		}

		// event handler pentru reporting label
		void reportingLabel_SizeChanged(object sender, EventArgs e)
		{
		    // Same centering for the Reporting label, against userCheckBoxes[1].
		    int xpos = this.userCheckBoxes[1].Width / 2 - this.reportingLabel.Width / 2;
		    this.reportingLabel.Location = new Point(xpos, 60);
		}

		// event handler pentru settings label
		void settingsLabel_SizeChanged(object sender, EventArgs e)
		{
		    // Same centering for the Settings label, against userCheckBoxes[2].
		    int xpos = this.userCheckBoxes[2].Width / 2 - this.settingsLabel.Width / 2;
		    this.settingsLabel.Location = new Point(xpos, 60);
		}

		// event handler pentru about label
		void aboutLabel_SizeChanged(object sender, EventArgs e)
		{
		    // Same centering for the About label, against userCheckBoxes[3].
		    int xpos = this.userCheckBoxes[3].Width / 2 - this.aboutLabel.Width / 2;
		    this.aboutLabel.Location = new Point(xpos, 60);
		}//end of labels

        void MainForm_Load(object sender, EventArgs e)
        {
            WinXpStyle.FormLoad(sender, e, this);
            // The saved geometry is applied here rather than in the constructor. The cast below
            // depends on userControls[3] being the ControlAbout created in InitializeUserControls.
            this.loadPositionAndSize();
            ((ControlAbout)this.userControls[3]).AutoCheckForUpdates();
        }

		/// <summary>
		/// Reads the four numbers and the state string written by savePositionAndSize, then sets
		/// WindowState, Location and Size.
		/// </summary>
		void loadPositionAndSize()
		{
		    ApplicationSettings appSetting = new ApplicationSettings();
		    int locX = appSetting.GetOptionInt("MainFormLocationX");
            int locY = appSetting.GetOptionInt("MainFormLocationY");

		    int winHeight = appSetting.GetOptionInt("MainFormHeight");
		    int winWidth = appSetting.GetOptionInt("MainFormWidth");

		    string state = appSetting.GetOptionString("WindowState");
            // daca nu a fost salvat nici o data nu avem ce sa incarcam
		    if (winHeight == 0 && winWidth == 0)
		    {
		        // A stored width and height of both zero are taken to mean nothing was saved yet,
		        // so the designer size and centered start position stay in effect.
		        return;
		    }

		    // cascading switch : totusi citim state-ul inainte de a incarca marimea si pozitia
		    // fereastra ar putea fi salvata minimizata    
		    switch (state)
		    {
		        // "Normal" and any unknown string leave WindowState unchanged; only "Minimized"
		        // and "Maximized" change it.
		        case "Normal":
		            break;
		        case "Minimized":
		            this.WindowState = FormWindowState.Minimized;
		            break;
		        case "Maximized":
		            this.WindowState = FormWindowState.Maximized;
		            break;
		        default:
		            break;
		    }

		    // se asigura ca incarcam o fereastra in limitele rezolutiei curente
		    // altfel am putea incarca o pozitie necunoscuta utilizatorului
		    // The saved position wins over the designer's centering, which mono applies after Load.
		    this.StartPosition = FormStartPosition.Manual;
		    Screen primaryScreen = Screen.PrimaryScreen;
            Rectangle workingArea = primaryScreen.WorkingArea;

		    // The horizontal limit is the working area's right edge coordinate, while the vertical
		    // limit is its height.
		    int width = workingArea.Right;
		    int height = primaryScreen.WorkingArea.Height;

		    // avem coordonatele salvate sau sunt locY si locX negative?
		    if (locX < 0 && locY >= 0)
		    {
		        // A negative X is snapped to 0, and Y is pulled up if the window would pass the
		        // bottom: locY 700, winHeight 500 and height 1040 give 1200 > 1040, so locY
		        // becomes 540.
		        if (locY + winHeight > height)
		        {
		            locY -= ((locY + winHeight) - height);
		        }
		        this.Location = new Point(0, locY);
		    }
		    else if (locX < 0 && locY < 0)
		    {
		        // If both stored coordinates are negative, the window goes to the top-left corner.
		        this.Location = new Point(0, 0);
		    }// locY negativ
		    else if (locX >= 0 && locY < 0)
		    {
		        if (locX + winWidth > width)
		        {
		            // For example, locX 1500, winWidth 600 and width 1920 give 2100 > 1920, so
		            // locX becomes 1500 - 180 = 1320.
		            locX -= ((locX + winWidth) - width);
		        }
		        
		        this.Location = new Point(locX, 0);
		    }
		    else
		    {
		        // If the window is wider than the limit, the subtraction can leave locX negative:
		        // locX 100 and winWidth 2000 against 1920 give -80.
		        if (locX + winWidth > width)
		        {
		            locX -= ((locX + winWidth) - width);
		        }
		        
		        if (locY + winHeight > height)
		        {
		            locY -= ((locY + winHeight) - height);
		        }
		        this.Location = new Point(locX, locY);
		    } // si incarcarea pozitiei

            // The saved size is applied as it is; only the position was adjusted to the screen.
            this.Size = new Size(winWidth, winHeight);
		}
		
		void RegisterForTranslation()
		{
            LanguagesManager lm = LanguagesManager.GetInstance();

            // After registration, LanguagesManager can rewrite these Text properties under the
            // keys "Main.btn_apply" and "Main.btn_close".
            lm.RegisterItem("Main.btn_apply", this.btnApply, "Text");
            lm.RegisterItem("Main.btn_close", this.btnCancel, "Text");
		}
		
		/// <summary>
		/// Setting Parent places each page inside panel2, and anchoring on all four sides makes it
		/// stretch with panel2. Other methods depend on these indices: 1 is cast to
		/// ControlReporting, 2 to ControlSettings and 3 to ControlAbout.
		/// </summary>
		void InitializeUserControls()
		{
			this.userControls = new UserControl[4];
			this.userControls[0] = new ControlDevices();
			this.userControls[0].Parent = this.panel2;
			this.userControls[0].Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
			this.userControls[1] = new ControlReporting();
			this.userControls[1].Parent = this.panel2;
			this.userControls[1].Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
			this.userControls[2] = new ControlSettings();
			this.userControls[2].Parent = this.panel2;
			this.userControls[2].Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
			this.userControls[3] = new ControlAbout();
			this.userControls[3].Parent = this.panel2;
			this.userControls[3].Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);

            this.DisplayUserControl(0);
            this.pictureBox1.Visible = false;
		}
		
		/// <summary>
		/// Finds the Reporting page by type, shows it, checks its button and unchecks the others.
		/// It then tells the page to switch to its tab 3 and load log items for the device's
		/// serial, product id and vendor id. A null device does nothing.
		/// </summary>
		public void GoToDeviceLog(UsbDevice device)
		{
			if(device == null)
				return;
			
			for(int i = 0; i < userControls.Length; i++)
			{
				if(userControls[i] is ControlReporting)
				{
					DisplayUserControl(i);
					userCheckBoxes[i].Checked = true;
					string serial = device.serialNumber;
					string pid = device.productId.ToString();
					string vid = device.vendorId.ToString();
					
					((ControlReporting)userControls[i]).changeTabDevicesIndex(3);
					((ControlReporting)userControls[i]).LoadLogItems(serial, pid, vid);
				}
				else
				{
					// DisplayUserControl has already hidden these pages; this branch also clears
					// their buttons, which DisplayUserControl leaves alone.
					userControls[i].Hide();
					userCheckBoxes[i].Checked = false;
				}
			}
		}

		public void OnServiceStatusChanged(bool stopped)
		{
			// Passes the status to the Reporting and Devices pages by type; the other pages are
			// not notified.
			for (int i = 0; i < userControls.Length; i++)
            {
                //Agents not connected label must be displayed/hidden independent
                //of the tab that is diplayed
                if (userControls[i] is ControlReporting)
                {
                    ((ControlReporting)userControls[i]).OnServiceStatusChanged(stopped);
                }
                else if (userControls[i] is ControlDevices)
                {
                    ((ControlDevices)userControls[i]).OnServiceStatusChanged(stopped);
                }
			}
		}
		
		/// <summary>
		/// Shows page index, hides the rest and sets currentVisibleControl first, because
		/// btnApply_Click dispatches on it.
		/// </summary>
		void DisplayUserControl(int index)
		{
			currentVisibleControl = index;
			
			for (int i = 0; i < userControls.Length; i++)
			{
				if (i == index)
				{
				    // cand va fi afisat userControl[1]
					// trebuie sa se sincronizeze cu setarile de logging
					if (i == 1)
					{
                        ControlReporting cr = (ControlReporting)userControls[i];
						// The Reporting page resets its filter and sort each time it is shown,
						// before Show is called.
						cr.ResetFilterAndSort();
					}
					
					userControls[i].Show();
				}
				else 
				{
					userControls[i].Hide();
				}
			}
			
			// shortcut Handlers: for the current visible UserControl
			if(this.Menu == null)
				this.Menu = new MainMenu();
			
			// A single MainMenu is created the first time, and its items are cleared on every
			// switch, so shortcuts from the previous page stop working.
			this.Menu.MenuItems.Clear();
			
			UserControl uc = userControls[currentVisibleControl];
			// if the user control declares it has shortcuts
			if(uc is IShortcutsProvider)
			{
				// Each entry must have a Shortcut key and an EventHandler value; other types make
				// the casts throw. The items are hidden, so only their key bindings take effect.
				foreach(DictionaryEntry de in ((IShortcutsProvider)uc).RegisterForShortcuts())
				{
					MenuItem mnMenuItem = new MenuItem ("x", 
					                                    (EventHandler)de.Value, 
					                                    (Shortcut)de.Key);  

					// hidden menu item, only its shortcut is used
					mnMenuItem.Visible = false; 

					this.Menu.MenuItems.Add(mnMenuItem);
				}
			}
			
			// specify the F1 key as shortcut help
			{
			    // F1 is added after the page's own shortcuts on every switch, so help works on
			    // every page.
			    MenuItem mnMenuItem = new MenuItem ("y", 
			                                        this.HelpHandler, 
			                                    Shortcut.F1);

			    mnMenuItem.Visible = false; 

			    this.Menu.MenuItems.Add(mnMenuItem);
			}

		}
		
		/// <summary>
		/// Opens a language-specific manual: a selected language "EN" gives "Secure it Easy - User
		/// Manual en.pdf". If starting it throws, the default language's file is tried, and a
		/// second failure is ignored.
		/// </summary>
		void HelpHandler(object sender, EventArgs e)
		{
		    string path = "Secure it Easy - User Manual [LNG].pdf";
		    
		    // selected lang
		    string lang = LanguagesManager.GetInstance().GetSelectedLang();
            string replace = path.Replace("[LNG]", lang.ToLower());

            try
		    {
		        Process.Start(replace);
		    }
		    catch(Exception)
		    {
		        // fall back to the default language
		        lang = LanguagesManager.GetInstance().GetDefaultLang();
		        replace = path.Replace("[LNG]", lang.ToLower());  
		        try
		        {
		            Process.Start(replace);
		        }
		        catch (Exception)
		        {
		        }
		    }
		}

		/// <summary>
		/// Used only for the expired trial: the About page is enabled, shown and checked, while
		/// every other page and its button is hidden and disabled so the user cannot switch away.
		/// </summary>
		void DisplayOnlyAbout()
		{
		    for (int i = 0; i < userControls.Length; i++)
		    {
                if (userControls[i] is ControlAbout)
                {
                    userControls[i].Enabled = true;
                    userControls[i].Show();
                    userCheckBoxes[i].Checked = true;
                }
                else
                {
                    userControls[i].Hide();
                    userControls[i].Enabled = false;
                    userCheckBoxes[i].Enabled = false;
                }
            }
           
		}

		// cancel button click
		void btnCancel_Click(object sender, EventArgs e)
		{
			// Application.Exit raises FormClosing, so the window geometry is still saved and the
			// pipe server stopped.
			Application.Exit();
		}

		// public pentru accesare cu SendKeys in TaskbarManager
		public void btnApply_Click(object sender, EventArgs e)
		{
			// Dispatches by the type of the visible page; when About is visible, no branch matches
			// and Apply does nothing.
			UserControl uc = userControls[currentVisibleControl];
			
			if (uc is ControlDevices)
				((ControlDevices)uc).ApplyChanges();
			else if (uc is ControlSettings)
				((ControlSettings)uc).ApplyChanges();
			else if (uc is ControlReporting)
				((ControlReporting)uc).ApplyChanges();
		}
		
		/// <summary>
		/// The sender can be a label or a button. Labels are matched by their position in lbls,
		/// which mirrors the userCheckBoxes order, and a label click does not change any Checked
		/// state, so the button is checked here.
		/// </summary>
		void userCheckBox_Click(object sender, EventArgs e)
		{
		    // uncheck toate ControlBox-urile si afisam userControl-ul corespunzator
            Label[] lbls = new Label[]
            {
                this.deviceLabel, this.reportingLabel, this.settingsLabel, this.aboutLabel
            };
			
			int index = Array.IndexOf(lbls, sender);
			
			if(index >= 0)
			{
				// The tab is switched before the other buttons are cleared; return stops the
				// button loop below from running with a label as sender.
				userCheckBoxes[index].Checked = true;
				DisplayUserControl(index);
				
				for (int i = 0; i < lbls.Length; i++)
				{
					if(i != index)
						userCheckBoxes[i].Checked = false;
				}
				
				return;
			}// label-urile sunt click-uibile
			
			
			for (int i = 0; i < userCheckBoxes.Length; i++)
			{
				if (object.ReferenceEquals(sender, userCheckBoxes[i]))
				{
					// The clicked button is set to true whatever state the click left it in, so
					// clicking the button of the current tab keeps it down.
					userCheckBoxes[i].Checked = true;
					DisplayUserControl(i);
				}
				else
				{
					userCheckBoxes[i].Checked = false;
				}
			}
		}
		
		void pictureBox1_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The button texts and the title are rebuilt each time visibility changes. An unregistered
		/// copy shows the remaining days: 5 uses "days_word", 1 uses "day_word", and 0 uses
		/// "caption_expired". A registered copy keeps its current title.
		/// </summary>
		void mainForm_VisibleChanged(object sender, EventArgs e)
		{
		    LanguagesManager lm = LanguagesManager.GetInstance();
		    this.btnApply.Text = lm.Translate("Main", "btn_apply");
		    this.btnCancel.Text = lm.Translate("Main", "btn_close");

            bool registered = LicenseManager.GetAppRegistered();
            // unregistered: show the remaining trial days
            if (!registered)
            {
                // cache remaining days to limit get time calls to 1
                uint days = LicenseManager.GetAppRemainingDays();
                // trial > 1 day = plural, 1 day = singular
                if (days >= 1)
                    this.Text = string.Format(lm.Translate("Main", "caption"),
                                              days,
                                              days > 1
                                                  ? lm.Translate("Tab_general_settings", "days_word")
                                                  : lm.Translate("Tab_general_settings", "day_word"));
                else
                    this.Text = lm.Translate("Main", "caption_expired");
            }
		}
		
		void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		    // Geometry is saved first. The native pipe server is then stopped, and the Devices
		    // page releases its notification delegate; closing is never cancelled here.
		    savePositionAndSize();

            // stop the pipe server
		    SiENativeImports.SieStopPipeServer();
		    foreach (UserControl uControl in this.userControls)
		    {
		        if (uControl is ControlDevices)
		        {
		            ControlDevices controlDevices = (ControlDevices) uControl;
		            controlDevices.ReleaseProcessServiceNotificationDelegate();
		        }
		    }
		}
		
		/// <summary>
		/// Stores Location and Size as the form reports them. A minimized window is stored as
		/// "Normal", so loadPositionAndSize never starts the window minimized.
		/// </summary>
		void savePositionAndSize()
		{
		    // salvam pozitia curenta si marimea paginii pentru load in constructorul MainForm
		    ApplicationSettings appSetting = new ApplicationSettings();
		    appSetting.SetOptionInt("MainFormLocationX", this.Location.X);
		    appSetting.SetOptionInt("MainFormLocationY", this.Location.Y);
		    appSetting.SetOptionInt("MainFormHeight", this.Size.Height);
		    appSetting.SetOptionInt("MainFormWidth", this.Size.Width);

		    if (this.WindowState == FormWindowState.Minimized)
		    {
		        appSetting.SetOptionString("WindowState", "Normal");
		    }
		    else if(this.WindowState == FormWindowState.Maximized)
		    {
		        appSetting.SetOptionString("WindowState", "Maximized");
		    }
		    else
		    {
		        appSetting.SetOptionString("WindowState", "Normal");
		    }
		}// end of savePositionAndSize

		/// <summary>
		/// Returns the Settings page's notice flag, or false when index 2 is not a ControlSettings.
		/// </summary>
		public bool getcbShowNotice()
		  {
		    if (this.userControls[2] is ControlSettings)
		    {
		      ControlSettings control = (ControlSettings)this.userControls[2];
		      return control.GetShowNotice();
		    }//end of if
		    return false;
		  }//end of getcbShowNotice

		/// <summary>
		/// Only a true value is passed on; false leaves the page unchanged, so this method can only
		/// switch the option on.
		/// </summary>
		public void setcbShowNotice(bool expr)
		  {
		    if (this.userControls[2] is ControlSettings)
		    {
		      ControlSettings control = (ControlSettings)this.userControls[2];
		        if (expr == true)
		        {
		          control.setShowNotice(expr);
		        }//end of if
		    }//end of if
		  }//end of setcbShowNotice

        /// <summary>
        /// Created on the first tick that gets past the settings checks and never reset, so the URL
        /// list is downloaded at most once for this form.
        /// </summary>
        private Thread getAdvestismentLinksThread = null;
        /// <summary>
        /// Runs on the worker thread; param is not used. It stops when "adds.show" is 0 or
        /// "adds.list" is empty, and otherwise reads the response in 8 KB chunks into sb.
        /// </summary>
        private void GetAdvertisementLinks(Object param)
        {
            ApplicationSettings appSettings = new ApplicationSettings();
            int status = appSettings.GetOptionInt("adds.show");
            if( status == 0 )
            {
                return;
            }

            string addsUrl = appSettings.GetOptionString("adds.list");
            if (addsUrl == null || addsUrl.Length == 0)
            {
                return;
            }
            
            StringBuilder sb = new StringBuilder();
            byte[] buffer = new byte[8192];
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(addsUrl);
                using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using Stream resStream = response.GetResponseStream();
                int count = 0;
                do
                {
                    count = resStream.Read(buffer, 0, buffer.Length);
                    if (count != 0)
                    {
                        // Each chunk is decoded as UTF-8 on its own and appended.
                        sb.Append(Encoding.UTF8.GetString(buffer, 0, count));
                    }
                }
                // any more data to read?
                while (count > 0);

                char[] delimiters = new char[] {'\r', '\n'};
                // CRLF line ends leave empty entries, for example "a\r\nb" splits into "a", "" and
                // "b". The Length > 1 test skips those, and only absolute http or https URIs are
                // kept.
                string[] res = sb.ToString().Split(delimiters);
                for( int j=0; j<res.Length; j++ )
                {
                    Uri adUri;
                    if( res[j].Length > 1
                        && Uri.TryCreate(res[j], UriKind.Absolute, out adUri)
                        && (adUri.Scheme == Uri.UriSchemeHttp || adUri.Scheme == Uri.UriSchemeHttps) )
                    {
                        this.addUrls.Add( res[j] );
                    }
                }
            }
            catch (Exception ex)
            {
                // On a failure, the error is written to the console and nothing is added to
                // addUrls, since links are collected only after the whole body has been read.
                System.Console.WriteLine("Error in downloading advertisement links, error message: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Counts navigations; taken modulo the list size, it cycles through the list, so with 3
        /// URLs it picks 0, 1, 2, 0 and so on.
        /// </summary>
        private int currentAdvertismentIndex = 0;
        private void timerRefreshAdds_Tick(object sender, EventArgs e)
        {
            ApplicationSettings appSettings = new ApplicationSettings();
            // Both settings are read on every tick. If either turns the banners off, the tick
            // returns but the timer keeps running at its current interval.
            int refreshInterval = appSettings.GetOptionInt("adds.refreshinterval");
            if( refreshInterval <= 0 )
            {
                // no refresh interval
                return;
            }

            int status = appSettings.GetOptionInt("adds.show");
            if( status == 0 )
            {
                return;
            }

            // set min refresh interval of 10 seconds
            if (refreshInterval < 10)
            {
                // Values below 10 seconds become 10, and the result is converted to milliseconds:
                // 15 becomes 15000.
                refreshInterval = 10;
            }
            // the timer is in milliseconds
            refreshInterval *= 1000;

            if (this.getAdvestismentLinksThread == null)
            {
                this.getAdvestismentLinksThread = new Thread(new ParameterizedThreadStart(this.GetAdvertisementLinks));
                // Start passes the form as the thread argument, which GetAdvertisementLinks
                // ignores.
                this.getAdvestismentLinksThread.Start(this);
            }

            if ( (!this.webBrowser1.Visible) 
                && (this.currentAdvertismentIndex > 0)
                && (this.webBrowser1.ReadyState == WebBrowserReadyState.Complete))
            {
                // The browser is shown only after a first navigation has been made and has
                // finished loading, so the first banner appears one tick after it loads.
                this.webBrowser1.Visible = true;
            }
            
            // do not run the timer if the thread for getting the update is running
            if ((this.getAdvestismentLinksThread != null ) 
                && (!getAdvestismentLinksThread.IsAlive)
                && (this.addUrls.Count > 0)
                && (this.webBrowser1.ReadyState == WebBrowserReadyState.Complete))
            {
                // get current URL
                string currentUrl = this.addUrls[this.currentAdvertismentIndex % this.addUrls.Count];
                // change url
                this.currentAdvertismentIndex++;

                Uri tmpUri = new Uri(currentUrl);
                // The designer turns AllowNavigation off; it is switched on here so that setting
                // Url actually navigates. After the first navigation the timer switches from
                // polling every 5 seconds to the configured interval.
                this.webBrowser1.AllowNavigation = true;
                this.webBrowser1.Url = tmpUri;
                this.timerRefreshAdds.Interval = refreshInterval;
            }
        }// end of timer function

        /// <summary>
        /// Static, so the icon is loaded from the resources once and shared by every MainForm.
        /// </summary>
        public static Icon MainProjectIcon = Properties.Resources.sie_main;
	}
}
