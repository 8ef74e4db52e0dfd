using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Dragon_engine;
using Stroke;

namespace Stroke_options
{
    /// <summary>
    /// Управляет настройками программы
    /// </summary>
    public partial class Option : Form
    {
        /// <summary>
        /// Контролирует жесты
        /// </summary>
        private Stroke.StrokeManager strokeManager;
        /// <summary>
        /// Обрабатывает настройки VELTADEX Stroke
        /// </summary>
        private ConfigFile cnfFile;
        /// <summary>
        /// Номер выделенной аппаратной кнопки. Если =0, то не выделена
        /// </summary>
        private uint numberHardwareButton;
        /// <summary>
        /// Путь к папке с программой
        /// </summary>
        string appPath;

        private HardwareButton hwb1, hwb2, hwb3, hwb4, hwb5, hwb6;
        private Bitmap backgroundPicture, timeBarPicture, exitPicture;
        private Image image;
        
        /// <summary>
        /// Конструктор 
        /// </summary>
        public Option()
        {
            //Конфигурирует элементы управления
            InitializeComponent();

            //Определяет путь к папке с файлами
            appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);

            //Если файл существует, значит VELTADEX Stroke запущена. Выходим,
            //так как в противном случае, возможен конфликт доступа к папке
            if (File.Exists(appPath + "\\paramFile.dat"))
            {
                MessageBox.Show("Прежде чем начать настройку, закройте VELTADEX Stroke.");
                // Application.Exit does not stop the constructor, so it returns here, disposed:
                // Program.Main does not open the form, and the stroke list and config file stay
                // closed.
                Application.Exit();
                Dispose();
                return;
            }
            else
            {
                // KeyPreview lets the form see key events before its child controls, so hardware
                // buttons are caught whichever tab has focus.
                KeyPreview = true;
                //Подключаем обработку событий "нажатия" кнопок
                this.KeyUp += new KeyEventHandler(HBEventHandler);

                //Подключаем обработку событий "нажатия" аппаратных кнопок
                HBConfig();
            }
            //Создание объекта управляющего жестами
            strokeManager = new StrokeManager(appPath + "\\Strokes\\StrokesList.dat");
            //Создание объекта управляющего конфигурационным файлом
            cnfFile = new ConfigFile(appPath + "\\config.dat");

            //Устанавливает подтверждение выполнения жестов
            if (cnfFile.Confirmation)
            {
                radioButton2.Checked = true;
            }
            else
            {
                radioButton1.Checked = true;
            }

            //Получение номера аппаратной кнопки
            numberHardwareButton = cnfFile.NumberHardwareButton;

            //Если в файле настроек указано блокировка экрана во время разговора, то активируем флажок
            if (cnfFile.LockingScreenInTimeTalk)
            {
                LockScreenBox.Checked = true;
            }

            //Отображаем выделенную аппаратную кнопку
            switch (cnfFile.NumberHardwareButton)
            {
                // Values outside 1..6 (including 0, meaning no button) leave the text box empty.
                case 1:
                    numberHardwareButton = 1;
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;
                case 2:
                    numberHardwareButton = 2;
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;
                case 3:
                    numberHardwareButton = 3;
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;
                case 4:
                    numberHardwareButton = 4;
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;
                case 5:
                    numberHardwareButton = 5;
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;
                case 6:
                    numberHardwareButton = 6;
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;
                default:
                    break;
            }

            //Обновляет дерево команд
            UpdateCommandTreeView();
        }
        
        /// <summary>
        /// Обновляет дерево команд
        /// </summary>
        private void UpdateCommandTreeView()
        {
            //Возвращает список всех команд, которые выполнятся "корневыми"
            StrokeStructure[] list = strokeManager.GetStrokeListUpperLevel();

            //Запрещает рисование
            CommandTreeView.BeginUpdate();
            //Очищает список
            CommandTreeView.Nodes.Clear();

            //Формирует список всех команд вершних уровней
            for (int i = 0; i < list.Length; i++)
            {
                //Проверка: "команда" является командой звонка
                if (list[i] is CallStroke)
                {
                    //Создание элемента дерева команд
                    TreeNode child = new TreeNode("Звонок: " + list[i].description);
                    //Определяет "тэг" элемента дерева, как имя команды
                    child.Tag = list[i].description;
                    //Добавляем элемент в список
                    CommandTreeView.Nodes.Add(child);
                }

                //Проверка: "команда" является командой отправки SMS
                if (list[i] is SMSStroke)
                {
                    // This branch is tested with plain if rather than else if, so it is checked
                    // after the call branch independently.
                    TreeNode child = new TreeNode("SMS: " + list[i].description);
                    child.Tag = list[i].description;
                    CommandTreeView.Nodes.Add(child);
                }

                //Проверка: "команда" является командой запуска приложений
                else if (list[i] is LaunchStroke)
                {
                    TreeNode child = new TreeNode("Запуск приложения: " + list[i].description);
                    child.Tag = list[i].description;
                    CommandTreeView.Nodes.Add(child);
                }

                //Проверка: "команда" является корневой
                else if (list[i] is RootStroke)
                {
                    RootStroke command = (RootStroke)list[i];
                    TreeNode root = new TreeNode("Узел: " + list[i].description);
                    root.Tag = list[i].description;
                    //Добавляем элемент в список
                    CommandTreeView.Nodes.Add(root);

                    //Цикл формирования потомков элемента
                    foreach (StrokeStructure childStroke in command.childStrokes.GetValueList())
                    {
                        // A child of a type not listed here gets a null node text but is still
                        // added.
                        String childDescriptionString = null;
                        //Проверка: "команда" является командой звонка
                        if (childStroke is CallStroke)
                        {
                            //Формируем описание
                            childDescriptionString = "Звонок: " + childStroke.description;
                        }
                        //Проверка: "команда" является командой отправки SMS
                        else if (childStroke is SMSStroke)
                        {
                            //Формируем описание
                            childDescriptionString = "SMS: " + childStroke.description;
                        }
                        //Проверка: "команда" является командой запуска приложений
                        else if (childStroke is LaunchStroke)
                        {
                            //Формируем описание
                            childDescriptionString = "Запуск приложения: " + childStroke.description;
                        }

                        //Создание элемента дерева команд
                        TreeNode child = new TreeNode(childDescriptionString);
                        //Определяет "тэг" элемента дерева, как имя команды
                        child.Tag = childStroke.description;

                        //Добавляем элемент в корневой элемент
                        CommandTreeView.Nodes[CommandTreeView.Nodes.IndexOf(root)].Nodes.Add(child);
                    }
                }
            }

            //Разрешает рисование
            CommandTreeView.EndUpdate();
            // Forces an immediate repaint after EndUpdate.
            CommandTreeView.Update();
        }

        /// <summary>
        /// Добавляет новую команду
        /// </summary>
        private void AddRootBtn_Click(object sender, EventArgs e)
        {
            //Создание объектов диалоговых окон
            Stroke_input input = new Stroke_input(ViewType.AddRoot);
            // The gesture dialog is shown first and the settings dialog second; their results are
            // read only after both close.
            CommandSetting setting = new CommandSetting(ViewType.AddRoot, strokeManager);

            //Отображение диалоговых окон
            input.ShowDialog();
            setting.ShowDialog();

            //Получаем данные из диалоговых окон
            Point[] etalon = input.arrayPoint;
            string description = setting.description;
            string numberORpath = setting.numberORpath;
            StrokeType type = setting.type;
            input.Dispose(); setting.Dispose();

            //Выделет память под новый "жест"
            StrokeStructure stroke = null;

            switch (type)
            {
                case StrokeType.Root:
                    stroke = new RootStroke();
                    break;

                case StrokeType.Call:
                    stroke = new CallStroke();
                    break;

                case StrokeType.SMS:
                    stroke = new SMSStroke();
                    break;

                case StrokeType.Launch:
                    stroke = new LaunchStroke();
                    break;

                default:
                    break;
            }

            //Подготовка новой команды
            strokeManager.CreateStroke(ref stroke, etalon, new RootStroke(0, 0));
            stroke.description = description;

            if (type == StrokeType.Call)
            {
                ((CallStroke)stroke).phoneNumber = numberORpath;
            }
            else if (type == StrokeType.SMS)
            {
                ((SMSStroke)stroke).phoneNumber = numberORpath;
            }
            else if (type == StrokeType.Launch)
            {
                ((LaunchStroke)stroke).applicationPath = numberORpath;
            }
            //Сохранение новой команды
            strokeManager.SaveEtalons();

            UpdateCommandTreeView();
        }

        /// <summary>
        /// Добавляет новую подкоманду
        /// </summary>
        private void AddChildBtn_Click(object sender, EventArgs e)
        {
            //Проверка: Выбрана команда
            if (CommandTreeView.SelectedNode != null)
            {
                // The selected node's Tag (the description) is resolved to the parent and stroke
                // identifiers.
                uint parentID; uint strokeID;
                //Ищет в списке жестов жест с данным именем
                strokeManager.FindStroke((string)CommandTreeView.SelectedNode.Tag, out parentID, out strokeID);
                StrokeStructure command = strokeManager.GetStroke(parentID, strokeID);

                //Проверка: является выбранная команда корневой
                if (command is RootStroke)
                {
                    RootStroke parentStroke = command as RootStroke;

                    //Создание объектов диалоговых окон
                    Stroke_input input = new Stroke_input(ViewType.AddChild);
                    CommandSetting setting = new CommandSetting(ViewType.AddChild, strokeManager);

                    //Отображение диалоговых окон
                    input.ShowDialog();
                    setting.ShowDialog();

                    //Получаем данные из диалоговых окон
                    Point[] etalon = input.arrayPoint;
                    string descript = setting.description;
                    string numORpath = setting.numberORpath;
                    StrokeType type = setting.type;
                    input.Dispose(); setting.Dispose();

                    //Выделет память под новый "жест"
                    StrokeStructure stroke = null;

                    switch (type)
                    {
                        case StrokeType.Root:
                            stroke = new RootStroke();
                            break;

                        case StrokeType.Call:
                            stroke = new CallStroke();
                            break;

                        case StrokeType.SMS:
                            stroke = new SMSStroke();
                            break;

                        case StrokeType.Launch:
                            stroke = new LaunchStroke();
                            break;

                        default:
                            break;
                    }

                    //Подготовка новой команды
                    strokeManager.CreateStroke(ref stroke, etalon, parentStroke);
                    stroke.description = descript;
                    if (type == StrokeType.Call)
                    {
                        ((CallStroke)stroke).phoneNumber = numORpath;
                    }
                    else if (type == StrokeType.SMS)
                    {
                        ((SMSStroke)stroke).phoneNumber = numORpath;
                    }
                    else if (type == StrokeType.Launch)
                    {
                        ((LaunchStroke)stroke).applicationPath = numORpath;
                    }
                    //Сохранение новой команды
                    strokeManager.SaveEtalons();

                    UpdateCommandTreeView();
                    //Скидывает выделение
                    CommandTreeView.SelectedNode = null;
                }
                else
                {
                    MessageBox.Show("Выбранная команда не является родительским узлом!");
                }
            }
            else
            {
                MessageBox.Show("Не выбрана команда!");
            }
        }

        /// <summary>
        /// Удаление команды
        /// </summary>
        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            //Проверка: Выбрана команда
            if (CommandTreeView.SelectedNode != null)
            {
                // The default button is No, so an accidental confirm does not delete.
                if (MessageBox.Show("Вы действительно хотите удалить команду " 
                    + CommandTreeView.SelectedNode.Tag + "?",
                    "Удаление", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    uint parentID; uint strokeID;
                    //Ищет в списке жестов жест с данным именем
                    strokeManager.FindStroke((string)CommandTreeView.SelectedNode.Tag, out parentID, out strokeID);
                    //Проверка: Является удаляемый жест родителем
                    if (strokeManager.GetStroke(parentID, strokeID) is RootStroke)
                    {
                        //Удаление файлов дочерних жестов
                        RootStroke deleteStroke = (RootStroke)strokeManager.GetStroke(parentID, strokeID);

                        // Each child's gesture file is named "<parentID>_<strokeID>.strk" in the
                        // Strokes folder, and these are deleted before the node itself is removed
                        // from the manager.
                        foreach (StrokeStructure child in deleteStroke.childStrokes.GetValueList())
                        {
                            string f = appPath + "\\Strokes\\" + Convert.ToString(child.ParentID) + "_"
                                + Convert.ToString(child.StrokeID) + ".strk";
                            File.Delete(f);
                        }
                    }

                    //Удаляет команду из коллекции команд
                    strokeManager.DeleteStroke(parentID, strokeID);
                    //Сохранение новой команды
                    strokeManager.SaveEtalons();

                    //Удаление файла жеста
                    {
                        // The file of the deleted stroke itself follows the same
                        // "<parentID>_<strokeID>.strk" naming.
                        string strokeFileName = appPath + "\\Strokes\\" + Convert.ToString(parentID) + "_"
                            + Convert.ToString(strokeID) + ".strk";
                        File.Delete(strokeFileName);

                        //Скидывает выделение
                        CommandTreeView.SelectedNode = null;
                        //Обновляет дерево команд
                        UpdateCommandTreeView();
                    }
                }
            }
            else
            {
                MessageBox.Show("Не выбрана команда!");
            }
        }

        /// <summary>
        /// Просмотр команды
        /// </summary>
        private void ViewBtn_Click(object sender, EventArgs e)
        {
            //Проверка: Выбрана команда
            if (CommandTreeView.SelectedNode != null)
            {
                uint parentID; uint strokeID;
                //Ищет в списке жестов жест с данным именем
                strokeManager.FindStroke((string)CommandTreeView.SelectedNode.Tag, out parentID, out strokeID);
                StrokeStructure stroke = strokeManager.GetStroke(parentID, strokeID);

                //Создание объектов диалоговых окон
                Stroke_input input = new Stroke_input(ViewType.View);
                CommandSetting setting = new CommandSetting(ViewType.View, strokeManager);

                // In view mode the dialogs are filled from the stored stroke instead of returning
                // data.
                input.arrayPoint = stroke.arrayPoint;
                setting.description = stroke.description;

                if (stroke is CallStroke)
                {
                    setting.type = StrokeType.Call;
                    setting.numberORpath = ((CallStroke)stroke).phoneNumber;
                }
                else if (stroke is SMSStroke)
                {
                    setting.type = StrokeType.SMS;
                    setting.numberORpath = ((SMSStroke)stroke).phoneNumber;
                }
                else if (stroke is LaunchStroke)
                {
                    setting.type = StrokeType.Launch;
                    setting.numberORpath = ((LaunchStroke)stroke).applicationPath;
                }
                else if (stroke is RootStroke)
                {
                    setting.type = StrokeType.Root;
                }

                input.ShowDialog();
                setting.ShowDialog();
                input.Dispose(); setting.Dispose();

                //Скидывает выделение
                CommandTreeView.SelectedNode = null;
            }
            else
            {
                MessageBox.Show("Не выбрана команда!");
            }
        }

        /// <summary>
        /// Сохраняет настройки
        /// </summary>
        private void Option_Closing(object sender, CancelEventArgs e)
        {
            if (radioButton2.Checked)
            {
                cnfFile.Confirmation = true;
            }
            else
            {
                cnfFile.Confirmation = false;
            }

            if (LockScreenBox.Checked)
            {
                cnfFile.LockingScreenInTimeTalk = true;
            }
            else
            {
                cnfFile.LockingScreenInTimeTalk = false;
            }

            cnfFile.NumberHardwareButton = numberHardwareButton;
            cnfFile.SaveData();
        }

        /// <summary>
        /// Подготовка обработки нажатия аппаратных кнопок
        /// </summary>
        private void HBConfig()
        {
            // Each HardwareButton binds one application key to this form so its presses arrive as
            // key events; any failure while creating them is swallowed, leaving later fields null.
            try
            {
                //Создание объекта, обслуживающего аппаратную клавишу №1
                hwb1 = new HardwareButton();
                hwb1.AssociatedControl = this;
                hwb1.HardwareKey = HardwareKeys.ApplicationKey1;

                //Создание объекта, обслуживающего аппаратную клавишу №2
                hwb2 = new HardwareButton();
                hwb2.AssociatedControl = this;
                hwb2.HardwareKey = HardwareKeys.ApplicationKey2;

                //Создание объекта, обслуживающего аппаратную клавишу №3
                hwb3 = new HardwareButton();
                hwb3.AssociatedControl = this;
                hwb3.HardwareKey = HardwareKeys.ApplicationKey3;

                //Создание объекта, обслуживающего аппаратную клавишу №4
                hwb4 = new HardwareButton();
                hwb4.AssociatedControl = this;
                hwb4.HardwareKey = HardwareKeys.ApplicationKey4;

                //Создание объекта, обслуживающего аппаратную клавишу №5
                hwb5 = new HardwareButton();
                hwb5.AssociatedControl = this;
                hwb5.HardwareKey = HardwareKeys.ApplicationKey5;

                //Создание объекта, обслуживающего аппаратную клавишу №6
                hwb6 = new HardwareButton();
                hwb6.AssociatedControl = this;
                hwb6.HardwareKey = HardwareKeys.ApplicationKey6;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Обработка нажатия аппаратных кнопок
        /// </summary>
        private void HBEventHandler(object sender, KeyEventArgs e)
        {
            // The key code is cast to HardwareKeys; keys other than the six application keys are
            // ignored.
            switch ((HardwareKeys)e.KeyCode)
            {
                case HardwareKeys.ApplicationKey1:

                    //Номер выделенной кнопки
                    numberHardwareButton = 1;
                    MessageBox.Show("Задана аппаратная кнопка №" + Convert.ToString(numberHardwareButton));
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;

                case HardwareKeys.ApplicationKey2:

                    //Номер выделенной кнопки
                    numberHardwareButton = 2;
                    MessageBox.Show("Задана аппаратная кнопка №" + Convert.ToString(numberHardwareButton));
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;

                case HardwareKeys.ApplicationKey3:

                    //Номер выделенной кнопки
                    numberHardwareButton = 3;
                    MessageBox.Show("Задана аппаратная кнопка №" + Convert.ToString(numberHardwareButton));
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;

                case HardwareKeys.ApplicationKey4:

                    //Номер выделенной кнопки
                    numberHardwareButton = 4;
                    MessageBox.Show("Задана аппаратная кнопка №" + Convert.ToString(numberHardwareButton));
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;

                case HardwareKeys.ApplicationKey5:

                    //Номер выделенной кнопки
                    numberHardwareButton = 5;
                    MessageBox.Show("Задана аппаратная кнопка №" + Convert.ToString(numberHardwareButton));
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;

                case HardwareKeys.ApplicationKey6:

                    //Номер выделенной кнопки
                    numberHardwareButton = 6;
                    MessageBox.Show("Задана аппаратная кнопка №" + Convert.ToString(numberHardwareButton));
                    HWBtnBox.Text = "Кнопка №" + Convert.ToString(numberHardwareButton);
                    break;
            }
        }

        /// <summary>
        /// Выбор файла с фоновым изображением
        /// </summary>
        private void GetPathBtn_Click(object sender, EventArgs e)
        {
            // The three buttons are disabled while the modal selector loop runs and enabled again
            // at the end.
            GetPicturePathBtn.Enabled = false;
            ChangePictureBtn.Enabled = false;
            button1.Enabled = false;

            //Объект файлового селектора
            ExecutableFileSelector fd;

            //Цикл проверки: размер выбранного изображения 240x320?
            bool endFlagSizePicture = false;
            do
            {
                //Создание объекта файлового селектора
                fd = new ExecutableFileSelector();

                //Формируем шаблон файлов, которые можно выбрать
                fd.AddExtensionForFiltering(".jpg");
                fd.AddExtensionForFiltering(".jpeg");
                fd.AddExtensionForFiltering(".bmp");
                fd.AddExtensionForFiltering(".png");

                //Вызываем "окно выбора файла"
                fd.ShowDialog();
                // An empty file name means the selector was closed without a choice; the loop is
                // left and the earlier selection, if any, is dropped from the text box below.
                if (string.Compare(fd.fileName, "") != 0)
                {
                    try
                    {
                        if (backgroundPicture != null) backgroundPicture.Dispose();
                        // A full colour copy: the blend sets pixels, which a picture with a palette
                        // does not allow.
                        using (Bitmap picture = new Bitmap(fd.fileName))
                            backgroundPicture = new Bitmap(picture);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Произошла ошибка во время открытия. Выберите другой файл.");
                        endFlagSizePicture = false;
                        fd.Dispose();
                        // continue jumps to the while test, which is still false, so the selector
                        // opens again.
                        continue;
                    }

                    // Only an exact 240x320 picture is accepted, because the overlay offsets below
                    // are fixed for that size.
                    if (backgroundPicture.Width == 240 && backgroundPicture.Height == 320)
                        endFlagSizePicture = true;
                    else
                    {
                        MessageBox.Show("Размер изображения не соответствует 240x320! Выберите другое изображение.");
                        fd.Dispose();
                    }
                }
                else
                    break;
            }
            while (endFlagSizePicture == false);

            #region Загрузка временных файлов
            // The overlay images are loaded only after a picture of the right size has been
            // chosen; ChangePictureBtn_Click relies on these fields being set whenever the path
            // box is not empty.
            if (endFlagSizePicture)
            {
                //Загрузка элемента временной шкалы
                if (timeBarPicture != null) timeBarPicture.Dispose();
                timeBarPicture = new Bitmap(appPath + "\\Time_bar.bmp");

                //Загрузка элемента выхода
                if (exitPicture != null) exitPicture.Dispose();
                exitPicture = new Bitmap(appPath + "\\exit.bmp");
            }
            #endregion

            //Отображаем файл в текстовом поле
            BackgroundPicturePath.Text = fd.fileName;
            fd.Dispose();

            GetPicturePathBtn.Enabled = true;
            ChangePictureBtn.Enabled = true;
            button1.Enabled = true;
        }

        /// <summary>
        /// Смена изображения
        /// </summary>
        private void ChangePictureBtn_Click(object sender, EventArgs e)
        {
            ChangePictureBtn.Enabled = false;
            GetPicturePathBtn.Enabled = false;
            button1.Enabled = false;

            //Проверка: выбрано изображение?
            if (string.Compare(BackgroundPicturePath.Text, "") != 0)
            {
                //Меняем курсор
                Cursor.Current = Cursors.WaitCursor;
                Cursor.Show();
                //Информируем пользователя о процессе обработки
                progressBar1.Update();

                #region Смена изображения

                //Указваем размер равным ширине элемента временной шкалы
                progressBar1.Maximum = timeBarPicture.Width;

                //Координаты вставляемого изображения
                int x_insert = 0;
                // The time bar is drawn from the left edge at row 114 of the 240x320 picture; the
                // loop assumes Time_bar.bmp is at most 240 wide and at most 206 high, otherwise
                // SetPixel goes past the bitmap.
                int y_insert = 114;

                //Просматриваем пиксели по ширине и высоте
                for (int i = 0; i < timeBarPicture.Width; i++)
                {
                    for (int j = 0; j < timeBarPicture.Height; j++)
                    {
                        // Fixed blend weight for the time bar. Each channel is (background * (255
                        // - 153) + overlay * 153) / 255, so the overlay contributes 60% and the
                        // background 40%. Example: background 200, overlay 0 gives 200 * 102 / 255
                        // = 80.
                        int alphaPixel = 153;

                        //Получаем пиксель из временного изображения
                        Color tempPixel = timeBarPicture.GetPixel(i, j);

                        //Меняем прозрачность пикселя
                        backgroundPicture.SetPixel(
                            i,
                            j + y_insert,
                            Color.FromArgb(
                            (backgroundPicture.GetPixel(i, j + y_insert).R * (255 - alphaPixel) + tempPixel.R * (255 - Math.Abs(alphaPixel - 255))) / 255,
                            (backgroundPicture.GetPixel(i, j + y_insert).G * (255 - alphaPixel) + tempPixel.G * (255 - Math.Abs(alphaPixel - 255))) / 255,
                            (backgroundPicture.GetPixel(i, j + y_insert).B * (255 - alphaPixel) + tempPixel.B * (255 - Math.Abs(alphaPixel - 255))) / 255)
                            );
                    }

                    //Информируем пользователя о процессе обработки
                    progressBar1.Value = i;
                }

                //Информируем пользователя о процессе обработки
                progressBar1.Update();
                label1.Update();

                //Указваем размер равным ширине элемента выхода
                progressBar1.Maximum = exitPicture.Width;

                // The exit overlay's top-left corner sits at (205, 285), which leaves room for at
                // most a 35x35 image inside 240x320.
                x_insert = 205;
                y_insert = 285;

                //Просматриваем пиксели по ширине и высоте
                for (int i = 0; i < exitPicture.Width; i++)
                {
                    for (int j = 0; j < exitPicture.Height; j++)
                    {
                        // Blend weight for the exit overlay: (background * 63 + overlay * 192) /
                        // 255, about 75% overlay. Example: background 100, overlay 0 gives 100 *
                        // 63 / 255 = 24.
                        int alphaPixel = 192;

                        //Получаем пиксель из временного изображения
                        Color tempPixel = exitPicture.GetPixel(i, j);

                        // Pure white pixels of exit.bmp are skipped and act as a transparent key,
                        // so only non-white parts of the icon are blended onto the background.
                        if (tempPixel.R != 255 || tempPixel.G != 255 || tempPixel.B != 255)
                        {
                            //Меняем прозрачность пикселя
                            backgroundPicture.SetPixel(
                                i + x_insert,
                                j + y_insert,
                                Color.FromArgb(
                                (backgroundPicture.GetPixel(i + x_insert, j + y_insert).R * (255 - alphaPixel) + tempPixel.R * (255 - Math.Abs(alphaPixel - 255))) / 255,
                                (backgroundPicture.GetPixel(i + x_insert, j + y_insert).G * (255 - alphaPixel) + tempPixel.G * (255 - Math.Abs(alphaPixel - 255))) / 255,
                                (backgroundPicture.GetPixel(i + x_insert, j + y_insert).B * (255 - alphaPixel) + tempPixel.B * (255 - Math.Abs(alphaPixel - 255))) / 255)
                                );
                        }
                    }

                    //Информируем пользователя о процессе обработки
                    progressBar1.Value = i;
                }

                // The composite is copied into a new Image through a GDI bitmap handle before
                // saving; the result goes to background.bmp in the program folder, replacing any
                // earlier file.
                image = Image.FromHbitmap(backgroundPicture.GetHbitmap());
                #endregion

                progressBar1.Value = 0;
                //Проверка: Получилось сохранить изображение?
                try
                {
                    image.Save(appPath + "\\background.bmp", System.Drawing.Imaging.ImageFormat.Bmp);
                }
                catch (Exception)
                {
                    MessageBox.Show("Изображение не удалось сохранить!");
                    Application.Exit();
                    return;
                }
                image.Dispose();

                //Возвращаем курсор
                Cursor.Current = Cursors.Default;
                Cursor.Hide();

                ChangePictureBtn.Enabled = true;
                GetPicturePathBtn.Enabled = true;
                button1.Enabled = true;

                //Информируем пользователя о функции
                MessageBox.Show("Изображение сохранено.");

                //Сброс текстового поля
                BackgroundPicturePath.Text = "";
            }
            else
            {
                ChangePictureBtn.Enabled = true;
                GetPicturePathBtn.Enabled = true;
                button1.Enabled = true;

                MessageBox.Show("Сначала выберите файл.");
            }
        }

        /// <summary>
        /// Отменяет выделение аппаратной кнопки
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ChangePictureBtn.Enabled = false;
            GetPicturePathBtn.Enabled = false;
            button1.Enabled = false;

            //Аппаратная кнопка не выделена
            numberHardwareButton = 0;
            MessageBox.Show("Аппаратная кнопка не используется.");
            HWBtnBox.Text = "";

            ChangePictureBtn.Enabled = true;
            GetPicturePathBtn.Enabled = true;
            button1.Enabled = true;
        }

        /// <summary>
        /// Очистка ресурсов
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //Очистка аппаратных кнопок
            try
            {
                // The try covers null fields left by a failed HBConfig; if one Dispose throws, the
                // remaining buttons are not disposed.
                hwb1.Dispose();
                hwb2.Dispose();
                hwb3.Dispose();
                hwb4.Dispose();
                hwb5.Dispose();
                hwb6.Dispose();
            }
            catch (Exception) { }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
