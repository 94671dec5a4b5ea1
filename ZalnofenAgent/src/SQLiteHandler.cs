using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using System.Transactions;
using System.Data.SQLite;

namespace ZalnofenAgent
{
	class SQLiteHandler
	{	
		static private string lastError = "";
		private SQLiteHandler()
		{
		}
		
		/// <summary>
		/// Checks if there is no error raised while executing any of previous methods.
		/// </summary>
		internal static bool NoLastError
		{
			get
			{
				return string.IsNullOrEmpty(lastError);
			}
		}
		/// <summary>
		/// Gets the last error, if any, raised while executing any of previous methods.
		/// </summary>
		internal static string LastError
		{
			get
			{
				return lastError;
			}
		}
		/// <summary>
		/// Gets the database file name/path.
		/// </summary>
		internal static string DataBaseFile
		{
			get 
			{
				string filePath = "";
				lastError = "";
				try
				{
					String folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
					filePath = Path.Combine(folder, "Zalnofen", "Zalnofen.sqlite.tmp");

				}
				catch (Exception e)
				{
					filePath = "";
					lastError = e.Message;
				}
				return filePath;
            }
		}
		/// <summary>
		/// Gets the database connection string for opening the database connection for its operation.
		/// </summary>
		internal static string ConnectionString
		{
			get 
			{
				string connectionString = "";
				lastError = "";
                if (!string.IsNullOrEmpty(DataBaseFile))
                {
                    connectionString = ("Data Source=" + DataBaseFile + ";Version=3;");
                }
				return connectionString;
			}
		}
		/// <summary>
		/// Checks if the required database file exists.
		/// </summary>
		internal static bool DataBaseExists
		{
			get
			{
				bool exists = false;
				lastError = "";
				if (!string.IsNullOrEmpty(DataBaseFile))
                {
                    try
                    {
                        exists = File.Exists(DataBaseFile);
                    }
                    catch (Exception e)
                    {
                        exists = false;
                        lastError = e.Message;
                    }
                }
				return exists;
			}
		}
		/// <summary>
		/// Creates a new, empty database file with the database file name.
		/// </summary>
		/// <returns>True if the database file is created.</returns>
		internal static bool createNewDatabase()
		{
			bool created = false;
			lastError = "";
			if (!string.IsNullOrEmpty(DataBaseFile))
			{
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(DataBaseFile));
					SQLiteConnection.CreateFile(DataBaseFile);
					created = true;
				}
				catch (Exception e)
				{
					created = false;
					lastError = e.Message;
				}
			}
			return created;
		}
		/// <summary>
		/// Creates the database file with its tables, verifies its schema and shows the outcome to the user.
		/// </summary>
		public static void createDatabaseAndTables()
		{
			if (SQLiteHandler.DataBaseExists)
			{
				MessageBox.Show("Database file already exists, cannot overwrite.", "Zalnofen SQLite", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			if (!string.IsNullOrEmpty(SQLiteHandler.LastError))
			{
				MessageBox.Show("ERROR:" + SQLiteHandler.LastError, "Zalnofen SQLite", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (!SQLiteHandler.createNewDatabase())
			{
				MessageBox.Show("Database could not be created.\nERROR:" + SQLiteHandler.LastError, "Zalnofen SQLite", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (!SQLiteHandler.createTables(new string[]{
				"CREATE TABLE OTPProfiles (otp_profile_id INTEGER PRIMARY KEY AUTOINCREMENT, user_name TEXT NOT NULL UNIQUE)",
				"CREATE TABLE OTPDevices (device_id INTEGER PRIMARY KEY AUTOINCREMENT, otp_profile_id REFERENCES OTPProfiles(otp_profile_id), device_name TEXT NOT NULL, b32key TEXT NOT NULL, counter TEXT NOT NULL, type TEXT NOT NULL, UNIQUE (otp_profile_id, device_name))",
				"CREATE TABLE InviolateProfiles (inviolate_profile_id INTEGER PRIMARY KEY AUTOINCREMENT, user_name TEXT NOT NULL UNIQUE, credential_uid TEXT NOT NULL, ms_time TEXT NOT NULL)",
				"CREATE TABLE InviolateRecords (record_id INTEGER PRIMARY KEY AUTOINCREMENT, inviolate_profile_id REFERENCES InviolateProfiles(inviolate_profile_id), pwd_group TEXT NOT NULL, record_name TEXT NOT NULL, data_three TEXT NOT NULL, data_one TEXT NOT NULL, data_two TEXT NOT NULL, description TEXT NOT NULL, salt_one TEXT NOT NULL, salt_two TEXT NOT NULL, url TEXT NOT NULL, record_user_name TEXT NOT NULL, UNIQUE (inviolate_profile_id, pwd_group, record_name))",
			}))
			{
				MessageBox.Show("Database with Tables could not be created.\nERROR:" + SQLiteHandler.LastError, "Zalnofen SQLite", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (SQLiteHandler.verifyDatabaseSchema())
			{
				MessageBox.Show("Database with Tables created and verified successfully.", "Zalnofen SQLite", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			MessageBox.Show("Created Database with Tables could not be verified.\nERROR:" + SQLiteHandler.LastError, "Zalnofen SQLite", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		/// <summary>
		/// Creates tables in the specified database by using the specified SQL queries.
		/// </summary>
		/// <param name="sqlQuery">Arrays of string of SQL queries corresponding to the database tables.</param>
		/// <returns>True if the corresponding tables as specified in arguments have been created.</returns>
		internal static bool createTables(string[] sqlQuery)
		{
			bool created = false;
			lastError = "";
			for (int loop = 0; loop < sqlQuery.Length; loop++)
			{
				if (string.IsNullOrWhiteSpace(sqlQuery[loop]))
				{
					lastError = "Illegal query given to create table in Zalnofen database file.\n" + "Query:\n" + sqlQuery[loop];
					return created;
				}
			}

			if (DataBaseExists)
            {
                try
                {
                    using (TransactionScope scope = new TransactionScope())
                    {
                        using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
                        {
                            Conn.Open();
                            for (int loop = 0; loop < sqlQuery.Length; loop++)
                            {
                                using (SQLiteCommand cmd = new SQLiteCommand(sqlQuery[loop], Conn))
                                {
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                        scope.Complete();
                        created = true;
                    }
                }
                catch (Exception e)
                {
                    created = false;
                    lastError = e.Message;
                }
            }
            else if (string.IsNullOrEmpty(lastError))
            {
				lastError = "Could not find Zalnofen database file.";
			}
            return created;
		}
		/// <summary>
		/// Gets the list of table names in the connected database.
		/// </summary>
		/// <returns>List of table names in the database.</returns>
		private static string[] getTableNames()
		{
			string[] tableNames = null;
			lastError = "";
			System.Collections.Generic.List<string> tempList = new List<string>();
			if (DataBaseExists)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT name FROM sqlite_master WHERE type = 'table' AND name != 'sqlite_sequence'";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							using (SQLiteDataReader result = cmd.ExecuteReader())
							{
								while (result.Read())
								{
									tempList.Add(result["name"].ToString());
								}
								tableNames = tempList.ToArray();
							}
						}
					}
				}
				catch (Exception e)
				{
					tableNames = null;
					lastError = e.Message;
				}
			}
			else if (string.IsNullOrEmpty(lastError))
			{
				lastError = "Could not find Zalnofen database file.";
			}
			return tableNames;
		}
		/// <summary>
		/// Gets the list of column names in the specified table.
		/// </summary>
		/// <param name="tableName">Table names from which column names are retrieved.</param>
		/// <returns>List of column names in the specified table.</returns>
		private static string[] getColumnNames(string tableName)
		{
			string[] columnNames = null;
			lastError = "";
			System.Collections.Generic.List<string> tempList = new List<string>();
			if (!string.IsNullOrEmpty(tableName))
			{
				if (DataBaseExists)
				{
					try
					{
						using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
						{
							Conn.Open();
							string query = "SELECT * FROM " + tableName;
							using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
							{
								using (SQLiteDataReader result = cmd.ExecuteReader())
								{
									for (int count = result.FieldCount, loop = 0; loop < count; loop++)
									{
										tempList.Add(result.GetName(loop));
									}
									columnNames = tempList.ToArray();
								}
							}
						}
					}
					catch (Exception e)
					{
						columnNames = null;
						lastError = e.Message;
					}
				}
				else if (string.IsNullOrEmpty(lastError))
				{
					lastError = "Could not find Zalnofen database file.";
				}
			}
			return columnNames;
		}
		/// <summary>
		/// Checks if the database has the required schema.
		/// </summary>
		/// <returns>True if the schema check is okay and false otherwise.</returns>
		public static bool verifyDatabaseSchema()
		{
			bool check = false;
			lastError = "";
			if (DataBaseExists)
			{
				try
				{
					//Check dbase table names.
					string[] tableNames = { "OTPProfiles", "OTPDevices", "InviolateProfiles", "InviolateRecords" };
					Array.Sort(tableNames);
					string[] checkTableNames = getTableNames();
					Array.Sort(checkTableNames);
					if (tableNames.SequenceEqual(checkTableNames))
					{
						//Check dbase all table column names.
						string[] otpProfilesColumns = { "otp_profile_id", "user_name" };
						string[] otpDevicesColumns = { "device_id", "otp_profile_id", "device_name", "b32key", "counter", "type" };
						string[] inviolateProfilesColumns = { "inviolate_profile_id", "user_name", "credential_uid", "ms_time" };
						string[] inviolateRecordsColumns = { "record_id", "inviolate_profile_id", "pwd_group", "record_name", "data_three", "data_one", "data_two", "description", "salt_one", "salt_two", "url", "record_user_name" };
						string[] currentColumnNames = null;
						bool columnsMatch = false;
						foreach (string tableName in tableNames)
						{
							columnsMatch = false;
							switch (tableName)
							{
								case "OTPProfiles":
									currentColumnNames = getColumnNames(tableName);
									columnsMatch = currentColumnNames.SequenceEqual(otpProfilesColumns);
									break;
								case "OTPDevices":
									currentColumnNames = getColumnNames(tableName);
									columnsMatch = currentColumnNames.SequenceEqual(otpDevicesColumns);
									break;
								case "InviolateProfiles":
									currentColumnNames = getColumnNames(tableName);
									columnsMatch = currentColumnNames.SequenceEqual(inviolateProfilesColumns);
									break;
								case "InviolateRecords":
									currentColumnNames = getColumnNames(tableName);
									columnsMatch = currentColumnNames.SequenceEqual(inviolateRecordsColumns);
									break;
							}
							if (!columnsMatch) break;
						}
						if (columnsMatch)
						{
							check = true;
						}
						else
						{
							lastError = "Database invalid. Required columns not found in corresponding table.";
						}
					}
					else
					{
						lastError = "Database invalid. Required tables not found in database.";
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = "There was exception in verify database.\n" + e.Message;
				}
			}
			else if (string.IsNullOrEmpty(lastError))
			{
				lastError = "Could not find Zalnofen database file.";
			}
			return check;
		}
		/// <summary>
		/// Checks if the OTPProfiles table contains the specified entry in its user_name column.
		/// </summary>
		/// <param name="userName">Value to check in the user_name column.</param>
		/// <returns>True if the OTPProfiles table contains userName in its user_name column.</returns>
		internal static bool checkIfOTPProfileExist(string userName)
		{
			bool check = false;
			lastError = "";
			if (!string.IsNullOrEmpty(userName))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT count(otp_profile_id) FROM OTPProfiles WHERE user_name=@userName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@userName", userName);
							Int64 count = Convert.ToInt64(cmd.ExecuteScalar());
							if (count > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Gets the id of the entry in the OTPProfiles table for the specified user name.
		/// </summary>
		/// <param name="username">User name to search for in the OTPProfiles table.</param>
		/// <returns>The id of the required user name entry in the OTPProfiles table.</returns>
		internal static long getIdFromOTPProfilesTable(string username)
		{
			long id = 0;
			lastError = "";
			if (!string.IsNullOrEmpty(username))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT otp_profile_id FROM OTPProfiles WHERE user_name=@userName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@userName", username);
							using (SQLiteDataReader result = cmd.ExecuteReader())
							{
								if (result.Read())
								{
									id = Convert.ToInt64(result["otp_profile_id"]);
                                }
                            }
                        }
                    }
                }
                catch(Exception e)
				{
					id = 0;
					lastError = e.Message;
				}
			}
			return id;
		}
		/// <summary>
		/// Checks if the OTPDevices table contains the required device name entry corresponding to the user name in the OTPProfiles table specified in agument userName.
		/// </summary>
		/// <param name="userName">User name under which the specified device name needs to be searched.</param>
		/// <param name="deviceName">Device name which needs to be searched under the specified userName.</param>
		/// <returns>True if an entry is found corresponding to the specified user name and devcie name.</returns>
		internal static bool checkIfOTPDeviceEntryExist(string userName, string deviceName)
		{
			bool check = false;
			lastError = "";
			long id = getIdFromOTPProfilesTable(userName);
			if (id > 0 && !string.IsNullOrEmpty(deviceName))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT count(otp_profile_id) FROM OTPDevices WHERE otp_profile_id=" + id + " AND device_name=@deviceName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@deviceName", deviceName);
							Int64 count = Convert.ToInt64(cmd.ExecuteScalar());
							if (count > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Enters an OTP device detail in the OTPDevices table when the combination of user name in the OTPProfiles table and device name in the OTPDevices table is not found.
		/// </summary>
		/// <param name="userName">The user name for which the corresponding device details are stored in SQLite database.</param>
		/// <param name="deviceName">Name of the device.</param>
		/// <param name="b32key">Base 32 encoded secret key corresponding to the device.</param>
		/// <param name="counter">Counter available from the device's TOTP/HOTP algorithm.</param>
		/// <param name="type">Type of the OTP algorithm, TOTP or HOTP, stored for the device.</param>
		/// <returns>True if an entry was made successfully in the OTPDevices table.</returns>
		internal static bool addOTPDeviceEntry(string userName, string deviceName, string b32key, string counter, string type)
		{
			bool check = false;
			lastError = "";
			//1. Get profile id for userName field.
			//2. if id > 0 then insert in OTPDevices else insert in OTPProfiles first and get id.
			//3. Insert id got in step 2, deviceName, b32key, counter, type in OTPDevices table.
			if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(deviceName) && !string.IsNullOrEmpty(b32key) && !string.IsNullOrEmpty(counter) && !string.IsNullOrEmpty(type))
			{
				long userId = getIdFromOTPProfilesTable(userName);
				try
				{
					using (TransactionScope scope = new TransactionScope())
					{
						using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
						{
							Conn.Open();
							if (userId <= 0 && NoLastError)
							{
								//Try entering user name.
								bool partialEntry = false;
								string query = "INSERT INTO OTPProfiles (user_name) VALUES (@userName)";
								using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
								{
									cmd.Parameters.AddWithValue("@userName", userName);
									if (cmd.ExecuteNonQuery() > 0)
									{
										partialEntry = true;
									}
								}
								if (partialEntry)
								{
									//Read Id and set in userId variable.
									long id = 0;
									query = "SELECT otp_profile_id FROM OTPProfiles WHERE user_name = @userName";
									using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
									{
										cmd.Parameters.AddWithValue("@userName", userName);
										using (SQLiteDataReader result = cmd.ExecuteReader())
										{
											if (result.Read())
											{
												id = Convert.ToInt64(result["otp_profile_id"]);
											}
										}
									}
									userId = id;
								}
							}
							if (userId > 0)
							{
								//user id exists in OTPProfiles table. Insert device parameters in OTPDevices table now.
								string query = "INSERT INTO OTPDevices (otp_profile_id, device_name, b32key, counter, type) VALUES (" + userId + ", @deviceName, @b32key, @counter, @type)";
								using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
								{
									cmd.Parameters.AddWithValue("@deviceName", deviceName);
									cmd.Parameters.AddWithValue("@b32key", b32key);
									cmd.Parameters.AddWithValue("@counter", counter);
									cmd.Parameters.AddWithValue("@type", type);
									cmd.ExecuteNonQuery();
								}
							}
						}
						scope.Complete();
						check = true;
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			else
			{
				lastError = "Any argument supplied in method \"addOTPDeviceEntry\" calling cannot be null or empty.";
			}
			return check;
		}
		/// <summary>
		/// Updates entry in the OTPDevices table when the combination of user name in the OTPProfiles table and device name in the OTPDevices table exists.
		/// </summary>
		/// <param name="existingUserName">The existing user name entry in the OTPProfiles table.</param>
		/// <param name="existingDeviceName">The existing device name entry in the OTPDevices table corresponding to user name entry in the OTPProfiles table.</param>
		/// <param name="newB32key">New Base 32 encoded key to be replaced with existing entry.</param>
		/// <param name="newCounter">New OTP counter to be replaced with existing entry.</param>
		/// <param name="newType">New OTP type to be replaced with existing entry.</param>
		/// <param name="newDeviceName">New device name to be replaced with existing entry.</param>
		/// <returns>True if the entry in the OTPDevices table is updated successfully.</returns>
		internal static bool updateOTPDeviceEntry
		(
			string existingUserName,
			string existingDeviceName,
			string newB32key = "",
			string newCounter = "",
			string newType = "",
			string newDeviceName = ""
		)
		{
			lastError = "";
			if (string.IsNullOrEmpty(existingUserName))
			{
				lastError = "Argument for parameter existingUserName cannot be null or empty in mehtod updateOTPDeviceEntry calling.";
				return false;
			}
			if (string.IsNullOrEmpty(existingDeviceName))
			{
				lastError = "Argument for parameter existingDeviceName cannot be null or empty in mehtod updateOTPDeviceEntry calling.";
				return false;
			}
			string fieldsToUpdate = "";
			string separator = "";
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			if (!string.IsNullOrEmpty(newDeviceName))
			{
				fieldsToUpdate += (separator + " device_name=@newDeviceName");
				parameters.Add(new SQLiteParameter("@newDeviceName", newDeviceName));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newB32key))
			{
				fieldsToUpdate += (separator + " b32key=@newB32key");
				parameters.Add(new SQLiteParameter("@newB32key", newB32key));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newCounter))
			{
				fieldsToUpdate += (separator + " counter=@newCounter");
				parameters.Add(new SQLiteParameter("@newCounter", newCounter));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newType))
			{
				fieldsToUpdate += (separator + " type=@newType");
				parameters.Add(new SQLiteParameter("@newType", newType));
				separator = ",";
			}
			if (string.IsNullOrEmpty(fieldsToUpdate))
			{
				lastError = "Arguments for all updating parameters (newB32key, newCounter, newType, newDeviceName) cannot be null or empty in mehtod updateOTPDeviceEntry calling.";
				return false;
			}

			bool check = false;
			lastError = "";
			long id = getIdFromOTPProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "UPDATE OTPDevices SET" + fieldsToUpdate + " WHERE otp_profile_id=" + id + " AND device_name=@existingDeviceName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddRange(parameters.ToArray());
							cmd.Parameters.AddWithValue("@existingDeviceName", existingDeviceName);
							if (cmd.ExecuteNonQuery() > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Deletes one device entry from the OTPDevices table. If required, user name entry in the OTPProfiles table is also deleted.
		/// </summary>
		/// <param name="existingUserName">The oepration is done under the existing user name entry in the OTPProfiles table.</param>
		/// <param name="existingDeviceName">The existing device name entry in the OTPDevices table corresponding to user name entry in the OTPProfiles table.</param>
		/// <param name="deleteUserWithNoDevice">Boolean flag to specify whether user name entry in the OTPProfiles table should also be deleted, if there are no other device entries corresponding to user name entry in the OTPDevices table.</param>
		/// <returns>True if the delete operation completed successfully.</returns>
		internal static bool deleteOneOTPDevice(string existingUserName, string existingDeviceName, bool deleteUserWithNoDevice = true)
		{
			lastError = "";
			if (string.IsNullOrEmpty(existingUserName))
			{
				lastError = "Argument for parameter existingUserName cannot be null or empty in mehtod deleteOneOTPDevice calling.";
				return false;
			}
			if (string.IsNullOrEmpty(existingDeviceName))
			{
				lastError = "Argument for parameter existingDeviceName cannot be null or empty in mehtod deleteOneOTPDevice calling.";
				return false;
			}

			bool check = false;
			lastError = "";
			long id = getIdFromOTPProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (TransactionScope scope = new TransactionScope())
					{
						using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
						{
							Conn.Open();
							string query = "DELETE FROM OTPDevices WHERE otp_profile_id=" + id + " AND device_name=@existingDeviceName";
							using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
							{
								cmd.Parameters.AddWithValue("@existingDeviceName", existingDeviceName);
								cmd.ExecuteNonQuery();
							}
							if (deleteUserWithNoDevice)
							{
								Int64 count = 1;
								query = "SELECT count(device_id) FROM OTPDevices WHERE otp_profile_id=" + id;
								using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
								{
									count = Convert.ToInt64(cmd.ExecuteScalar());
								}
								if (count < 1)
								{
									check = false;
									query = "DELETE FROM OTPProfiles WHERE otp_profile_id=" + id;
									using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
									{
										cmd.ExecuteNonQuery();
									}
								}
							}
						}
						scope.Complete();
						check = true;
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Deletes all device entry from the OTPDevices table corresponding to the specified user name. If required, user name entry in the OTPProfiles table is also deleted.
		/// </summary>
		/// <param name="existingUserName">The oepration is done under the existing user name entry in the OTPProfiles table.</param>
		/// <param name="deleteUserName">Boolean flag to specify whether user name entry in the OTPProfiles table should also be deleted.</param>
		/// <returns>True if all device name entry corresponding to the specified user name entry in the OTPDevices table is deleted successfully.</returns>
		internal static bool deleteOTPDevices(string existingUserName, bool deleteUserName = true)
		{
			if (string.IsNullOrEmpty(existingUserName))
			{
				lastError = "Argument for parameter existingUserName cannot be null or empty in mehtod deleteOTPDevices calling.";
				return false;
			}

			bool check = false;
			lastError = "";
			long id = getIdFromOTPProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (TransactionScope scope = new TransactionScope())
					{
						using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
						{
							Conn.Open();
							string query = "DELETE FROM OTPDevices WHERE otp_profile_id=" + id;
							using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
							{
								cmd.ExecuteNonQuery();
							}
							if (deleteUserName)
							{
								query = "DELETE FROM OTPProfiles WHERE otp_profile_id=" + id;
								using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
								{
									cmd.ExecuteNonQuery();
								}
							}
						}
						scope.Complete();
						check = true;
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Gets the id of the entry in InviolateProfiles table corresponding to the specified user name.
		/// </summary>
		/// <param name="username">User name for which the id of corresponding InviolateProfiles table entry is required.</param>
		/// <returns>The id of the InviolateProfiles table entry corresponding to the specified user name.</returns>
		internal static long getIdFromInviolateProfilesTable(string username)
		{
			long id = 0;
			lastError = "";
			if (!string.IsNullOrEmpty(username))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT inviolate_profile_id FROM InviolateProfiles WHERE user_name=@userName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@userName", username);
							using (SQLiteDataReader result = cmd.ExecuteReader())
							{
								if (result.Read())
								{
									id = Convert.ToInt64(result["inviolate_profile_id"]);
                                }
                            }
                        }
                    }
                }
                catch(Exception e)
				{
					id = 0;
					lastError = e.Message;
				}
			}
			return id;
		}
		/// <summary>
		/// Checks if the InviolateProfiles table contains the specified entry in its user_name column.
		/// </summary>
		/// <param name="userName">Value to check in the user_name column.</param>
		/// <returns>True if the InviolateProfiles table contains userName in its user_name column.</returns>
		internal static bool checkIfInviolateProfileExist(string userName)
		{
			bool check = false;
			lastError = "";
			if (!string.IsNullOrEmpty(userName))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT count(inviolate_profile_id) FROM InviolateProfiles WHERE user_name=@userName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@userName", userName);
							Int64 count = Convert.ToInt64(cmd.ExecuteScalar());
							if (count > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Checks if the InviolateRecords table contains the required user name, group name and record name entry in the corresponding columns as specified in arguments.
		/// </summary>
		/// <param name="userName">User name under which the specified group name and record name needs to be searched.</param>
		/// <param name="groupName">Group name which needs to be searched under the specified userName.</param>
		/// <param name="recordName">Record name which needs to be searched under the specified userName and/or groupName.</param>
		/// <returns>True if an entry is found corresponding to the specified user name, group name and record name.</returns>
		internal static bool checkIfInviolateRecordEntryExist(string userName, string groupName, string recordName)
		{
			bool check = false;
			lastError = "";
			long id = getIdFromInviolateProfilesTable(userName);
			if (id > 0 && !string.IsNullOrEmpty(groupName) && !string.IsNullOrEmpty(recordName))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT count(inviolate_profile_id) FROM InviolateRecords WHERE inviolate_profile_id=" + id + " AND pwd_group=@groupName AND record_name=@recordName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@groupName", groupName);
							cmd.Parameters.AddWithValue("@recordName", recordName);
							Int64 count = Convert.ToInt64(cmd.ExecuteScalar());
							if (count > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Creates an entry in the InviolateProfiles table.
		/// </summary>
		/// <param name="userName">Specifies the user name entry in the InviolateProfiles table.</param>
		/// <param name="credentialUid">Credential uid stored in the InviolateProfiles table.</param>
		/// <param name="timeMilliseconds">Time in milliseconds stored in the InviolateProfiles table.</param>
		/// <returns>True if an entry (with as specified in arguments) is made successfully in the InviolateProfiles table.</returns>
		internal static bool addInviolateProfileEntry(string userName, string credentialUid, string timeMilliseconds)
		{
			bool check = false;
			lastError = "";
			if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(credentialUid) && !string.IsNullOrEmpty(timeMilliseconds))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "INSERT INTO InviolateProfiles (user_name, credential_uid, ms_time) VALUES (@userName, @credentialUid, @timeMilliseconds)";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@userName", userName);
							cmd.Parameters.AddWithValue("@credentialUid", credentialUid);
							cmd.Parameters.AddWithValue("@timeMilliseconds", timeMilliseconds);
							if (cmd.ExecuteNonQuery() > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			else
			{
				lastError = "Any argument supplied in method \"addInviolateProfileEntry\" calling cannot be null or empty.";
			}
			return check;
		}
		/// <summary>
		/// Creates an entry in the InviolateRecords table, only if userName exists in the InviolateProfiles table.
		/// </summary>
		/// <param name="userName">Specifies the user name entry in the InviolateProfiles table.</param>
		/// <param name="groupName">Specifies the group name entry in the InviolateRecords table.</param>
		/// <param name="recordName">Specifies the record name entry in the InviolateRecords table.</param>
		/// <param name="dataThree">Value stored in the data_three column of the InviolateRecords table.</param>
		/// <param name="dataOne">Value stored in the data_one column of the InviolateRecords table.</param>
		/// <param name="dataTwo">Value stored in the data_two column of the InviolateRecords table.</param>
		/// <param name="description">Description of the record in the InviolateRecords table.</param>
		/// <param name="saltOne">First salt stored in the InviolateRecords table.</param>
		/// <param name="saltTwo">Second salt stored in the InviolateRecords table.</param>
		/// <param name="url">URL string of the record in the InviolateRecords table.</param>
		/// <param name="recordUserName">URL User name string of the record in the InviolateRecords table.</param>
		/// <returns>True if an entry is made successfully in the InviolateRecords table.</returns>
		internal static bool addInviolateRecordEntry
		(
			string userName,
			string groupName,
			string recordName,
			string dataThree,
			string dataOne,
			string dataTwo,
			string description,
			string saltOne,
			string saltTwo,
			string url,
			string recordUserName
		)
		{
			bool check = false;
			lastError = "";
			if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(groupName) && !string.IsNullOrEmpty(recordName) && !string.IsNullOrEmpty(dataThree) && !string.IsNullOrEmpty(dataOne) && !string.IsNullOrEmpty(dataTwo) && !string.IsNullOrEmpty(description) && !string.IsNullOrEmpty(saltOne) && !string.IsNullOrEmpty(saltTwo) && !string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(recordUserName))
			{
				long userId = getIdFromInviolateProfilesTable(userName);
				if (userId > 0)
				{
					try
					{
						using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
						{
							Conn.Open();
							//user id exists in InviolateProfiles table. Insert record parameters in InviolateRecords table now.
							string query = "INSERT INTO InviolateRecords (inviolate_profile_id, pwd_group, record_name, data_three, data_one, data_two, description, salt_one, salt_two, url, record_user_name) VALUES (" + userId + ", @groupName, @recordName, @dataThree, @dataOne, @dataTwo, @description, @saltOne, @saltTwo, @url, @recordUserName)";
							using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
							{
								cmd.Parameters.AddWithValue("@groupName", groupName);
								cmd.Parameters.AddWithValue("@recordName", recordName);
								cmd.Parameters.AddWithValue("@dataThree", dataThree);
								cmd.Parameters.AddWithValue("@dataOne", dataOne);
								cmd.Parameters.AddWithValue("@dataTwo", dataTwo);
								cmd.Parameters.AddWithValue("@description", description);
								cmd.Parameters.AddWithValue("@saltOne", saltOne);
								cmd.Parameters.AddWithValue("@saltTwo", saltTwo);
								cmd.Parameters.AddWithValue("@url", url);
								cmd.Parameters.AddWithValue("@recordUserName", recordUserName);
								if (cmd.ExecuteNonQuery() > 0)
								{
									check = true;
								}
							}
						}
					}
					catch (Exception e)
					{
						check = false;
						lastError = e.Message;
					}
				}
			}
			else
			{
				lastError = "Any argument supplied in method \"addInviolateRecordEntry\" calling cannot be null or empty.";
			}
			return check;
		}
		/// <summary>
		/// Updates entry in the InviolateRecords table. This operation is different from addInviolateRecordEntry methods as the arguments to be updated are optional. This means any of the argument which is not supplied will not be updated in the table, only the arguments which are supplied will be updated.
		/// </summary>
		/// <param name="existingUserName">User name to update entry under in the InviolateRecords table.</param>
		/// <param name="existingGroupName">Group name to update entry under in the InviolateRecords table.</param>
		/// <param name="existingRecordName">Record name to update entry under in the InviolateRecords table.</param>
		/// <param name="newDataThree">To update data_three entry under the record.</param>
		/// <param name="newDataOne">To update data_one entry under the record.</param>
		/// <param name="newDataTwo">To update data_two entry under the record.</param>
		/// <param name="newDescription">To update description entry under the record.</param>
		/// <param name="newSaltOne">To update salt_one entry under the record.</param>
		/// <param name="newSaltTwo">To update salt_two entry under the record.</param>
		/// <param name="newUrl">To update URL entry under the record.</param>
		/// <param name="newRecordUserName">To update URL username entry under the record.</param>
		/// <param name="newRecordName">To update RecordName entry under the record.</param>
		/// <returns>True if the record entry was updated.</returns>
		internal static bool updateInviolateRecordEntry
		(
			string existingUserName,
			string existingGroupName,
			string existingRecordName,
			string newDataThree = "",
			string newDataOne = "",
			string newDataTwo = "",
			string newDescription = "",
			string newSaltOne = "",
			string newSaltTwo = "",
			string newUrl = "",
			string newRecordUserName = "",
			string newRecordName = ""
		)
		{
			lastError = "";
			if (string.IsNullOrEmpty(existingUserName))
			{
				lastError = "Argument for parameter existingUserName cannot be null or empty in mehtod updateInviolateRecordEntry calling.";
				return false;
			}
			if (string.IsNullOrEmpty(existingGroupName))
			{
				lastError = "Argument for parameter existingGroupName cannot be null or empty in mehtod updateInviolateRecordEntry calling.";
				return false;
			}
			if (string.IsNullOrEmpty(existingRecordName))
			{
				lastError = "Argument for parameter existingRecordName cannot be null or empty in mehtod updateInviolateRecordEntry calling.";
				return false;
			}
			string fieldsToUpdate = "";
			string separator = "";
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			if (!string.IsNullOrEmpty(newRecordName))
			{
				fieldsToUpdate += (separator + " record_name=@newRecordName");
				parameters.Add(new SQLiteParameter("@newRecordName", newRecordName));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newDataThree))
			{
				fieldsToUpdate += (separator + " data_three=@newDataThree");
				parameters.Add(new SQLiteParameter("@newDataThree", newDataThree));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newDataOne))
			{
				fieldsToUpdate += (separator + " data_one=@newDataOne");
				parameters.Add(new SQLiteParameter("@newDataOne", newDataOne));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newDataTwo))
			{
				fieldsToUpdate += (separator + " data_two=@newDataTwo");
				parameters.Add(new SQLiteParameter("@newDataTwo", newDataTwo));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newDescription))
			{
				fieldsToUpdate += (separator + " description=@newDescription");
				parameters.Add(new SQLiteParameter("@newDescription", newDescription));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newSaltOne))
			{
				fieldsToUpdate += (separator + " salt_one=@newSaltOne");
				parameters.Add(new SQLiteParameter("@newSaltOne", newSaltOne));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newSaltTwo))
			{
				fieldsToUpdate += (separator + " salt_two=@newSaltTwo");
				parameters.Add(new SQLiteParameter("@newSaltTwo", newSaltTwo));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newUrl))
			{
				fieldsToUpdate += (separator + " url=@newUrl");
				parameters.Add(new SQLiteParameter("@newUrl", newUrl));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newRecordUserName))
			{
				fieldsToUpdate += (separator + " record_user_name=@newRecordUserName");
				parameters.Add(new SQLiteParameter("@newRecordUserName", newRecordUserName));
				separator = ",";
			}
			if (string.IsNullOrEmpty(fieldsToUpdate))
			{
				lastError = "Arguments for all updating parameters (newDataThree, newDataOne, newDataTwo, newDescription, newSaltOne, newUrl, newRecordUserName, newRecordName) cannot be null or empty in mehtod updateInviolateRecordEntry calling.";
				return false;
			}

			bool check = false;
			long id = getIdFromInviolateProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "UPDATE InviolateRecords SET" + fieldsToUpdate + " WHERE inviolate_profile_id=" + id + " AND pwd_group=@existingGroupName AND record_name=@existingRecordName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddRange(parameters.ToArray());
							cmd.Parameters.AddWithValue("@existingGroupName", existingGroupName);
							cmd.Parameters.AddWithValue("@existingRecordName", existingRecordName);
							if (cmd.ExecuteNonQuery() > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Deletes one record from the InviolateRecords table.
		/// </summary>
		/// <param name="existingUserName">The oepration is done under the existing user name entry in the InviolateProfiles and InviolateRecords table.</param>
		/// <param name="existingGroupName">The oepration is done under the existing group name entry in the InviolateRecords table.</param>
		/// <param name="existingRecordName">The operation is done under the record name (entry) in the InviolateRecords table.</param>
		/// <returns>True if record entry is deleted successfully in the InviolateRecords table.</returns>
		internal static bool deleteOneInviolateRecord(string existingUserName, string existingGroupName, string existingRecordName)
		{
			lastError = "";
			if (string.IsNullOrEmpty(existingUserName))
			{
				lastError = "Argument for parameter existingUserName cannot be null or empty in mehtod deleteOneInviolateRecord calling.";
				return false;
			}
			if (string.IsNullOrEmpty(existingGroupName))
			{
				lastError = "Argument for parameter existingGroupName cannot be null or empty in mehtod deleteOneInviolateRecord calling.";
				return false;
			}
			if (string.IsNullOrEmpty(existingRecordName))
			{
				lastError = "Argument for parameter existingrRecordName cannot be null or empty in mehtod deleteOneInviolateRecord calling.";
				return false;
			}

			bool check = false;
			long id = getIdFromInviolateProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "DELETE FROM InviolateRecords WHERE inviolate_profile_id=" + id + " AND pwd_group=@existingGroupName AND record_name=@existingRecordName";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@existingGroupName", existingGroupName);
							cmd.Parameters.AddWithValue("@existingRecordName", existingRecordName);
							if (cmd.ExecuteNonQuery() > 0)
							{
								check = true;
							}
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Deletes all record entries from the InviolateRecords table corresponding to the specified user name. If required, user name entry in the InviolateProfiles table is also deleted.
		/// </summary>
		/// <param name="existingUserName">The oepration is done under the existing user name entry in the InviolateProfiles and InviolateRecords table.</param>
		/// <param name="deleteUserName">Boolean flag to specify whether user name entry in the InviolateProfiles table should also be deleted.</param>
		/// <returns>True if all record entries corresponding to the specified user name entry in the InviolateRecords table are deleted successfully.</returns>
		internal static bool deleteInviolateRecords(string existingUserName, bool deleteUserName = true)
		{
			lastError = "";
			if (string.IsNullOrEmpty(existingUserName))
			{
				lastError = "Argument for parameter existingUserName cannot be null or empty in mehtod deleteInviolateRecords calling.";
				return false;
			}

			bool check = false;
			long id = getIdFromInviolateProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (TransactionScope scope = new TransactionScope())
					{
						using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
						{
							Conn.Open();
							string query = "DELETE FROM InviolateRecords WHERE inviolate_profile_id=" + id;
							using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
							{
								cmd.ExecuteNonQuery();
							}
							if (deleteUserName)
							{
								query = "DELETE FROM InviolateProfiles WHERE inviolate_profile_id=" + id;
								using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
								{
									cmd.ExecuteNonQuery();
								}
							}
						}
						scope.Complete();
						check = true;
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			return check;
		}
		/// <summary>
		/// Debug only method, prints entries in OTPProfiles and OTPDevices tables.
		/// </summary>
		internal static void printOTPProfilesAndDevices()
		{
			try
			{
				using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
				{
					connection.Open();
					string query = "SELECT OTPProfiles.user_name, OTPDevices.* FROM OTPProfiles, OTPDevices WHERE OTPProfiles.otp_profile_id= OTPDevices.otp_profile_id ORDER BY user_name";
					using (SQLiteCommand command = new SQLiteCommand(query, connection))
					{
						using (SQLiteDataReader results = command.ExecuteReader())
						{
							while (results.Read())
							{
								string output = "Name: " + results["user_name"] + "\tDevice: " + results["device_name"] + "\tB32key: " + results["b32key"] + "\tCounter: " + results["counter"] + "\tType: " + results["type"];
								MessageBox.Show(output);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("ERROR: " + ex.Message);
			}
		}
		/// <summary>
		/// Debug only method, prints entries in InviolateProfiles and InviolateRecords tables.
		/// </summary>
		internal static void printInviolateProfilesAndRecords()
		{
			try
			{
				using (SQLiteConnection connection = new SQLiteConnection(ConnectionString))
				{
					connection.Open();
					string query = "SELECT InviolateProfiles.*, InviolateRecords.* FROM InviolateProfiles, InviolateRecords WHERE InviolateProfiles.inviolate_profile_id = InviolateRecords.inviolate_profile_id ORDER BY user_name";
					using (SQLiteCommand command = new SQLiteCommand(query, connection))
					{
						using (SQLiteDataReader results = command.ExecuteReader())
						{
							while (results.Read())
							{
								Console.WriteLine("Name: " + results["user_name"] + "\tCredentialUid: " + results["credential_uid"] + "\tTime: " + results["ms_time"] + "\tGroup: " + results["pwd_group"] + "\tRecordName: " + results["record_name"] +  "\tDataThree: " + results["data_three"] + "\tDataOne: " + results["data_one"] + "\tDataTwo: " + results["data_two"] + "\tDescription: " + results["description"] + "\tSaltOne: " + results["salt_one"] + "\tSaltTwo: " + results["salt_two"] + "\tURL: " + results["url"] + "\tUserName:  " + results["record_user_name"]);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
                Console.WriteLine("ERROR: " + ex.Message);
			}
		}
		/// <summary>
		/// Gets all entries in the InviolateProfiles table.
		/// </summary>
		/// <returns>Returns InviolateProfiles table entries with the columns id, user name, credential uid and time.</returns>
		internal static string[][] getInviolateProfiles()
		{
			lastError = "";
			string[][] profiles = null;
			System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string[]> final = new System.Collections.Generic.List<string[]>();
			try
			{
				using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
				{
					Conn.Open();
					string query = "SELECT * FROM InviolateProfiles ORDER BY user_name";
					using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
					{
						using (SQLiteDataReader result = cmd.ExecuteReader())
						{
							while (result.Read())
							{
								temp.Add(result["inviolate_profile_id"].ToString());
								temp.Add(result["user_name"].ToString());
								temp.Add(result["credential_uid"].ToString());
								temp.Add(result["ms_time"].ToString());
                                final.Add(temp.ToArray());
								temp.Clear();
                            }
							profiles = final.ToArray();
						}
					}
				}
			}
			catch(Exception e)
			{
				lastError = e.Message;
			}
			return profiles;
		}
		/// <summary>
		/// Gets the number of entries found in the OTPDevices table for the specified user name in the OTPProfiles table.
		/// </summary>
		/// <param name="existingUserName">User name corresponding to which the device entries are to be counted.</param>
		/// <returns>The number of device name entries found corresponding to the required user name in the OTPDevices table.</returns>
		internal static long getOTPDeviceCount(string existingUserName)
		{
			long count = 0;
			lastError = "";
			long id = getIdFromOTPProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT count(device_id) FROM OTPDevices WHERE otp_profile_id=" + id;
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							count = Convert.ToInt64(cmd.ExecuteScalar());
						}
					}
				}
				catch(Exception e)
				{
					count = 0;
					lastError = e.Message;
				}
			}
			return count;
		}
		/// <summary>
		/// Gets the number of entries found in the InviolateRecords table for the specified user name in the InviolateProfiles table.
		/// </summary>
		/// <param name="existingUserName">User name corresponding to which the records entries are to be counted.</param>
		/// <returns>The number of records entries found corresponding to the required user name in the InviolateRecords table.</returns>
		internal static long getInviolateRecordCount(string existingUserName)
		{
			long count = 0;
			lastError = "";
			long id = getIdFromInviolateProfilesTable(existingUserName);
			if (id > 0)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT count(record_id) FROM InviolateRecords WHERE inviolate_profile_id=" + id;
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							count = Convert.ToInt64(cmd.ExecuteScalar());
						}
					}
				}
				catch(Exception e)
				{
					count = 0;
					lastError = e.Message;
				}
			}
			return count;
		}
		/// <summary>
		/// Creates the OTPProfiles table.
		/// </summary>
		/// <returns>True if OTPProfiles table was created successfully.</returns>
		internal static bool createOTPProfilesTable()
		{
			bool check = false;
			lastError = "";
			if (DataBaseExists)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "CREATE TABLE OTPProfiles (otp_profile_id INTEGER PRIMARY KEY AUTOINCREMENT, user_name TEXT NOT NULL UNIQUE)";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.ExecuteNonQuery();
							check = true;
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			else if (string.IsNullOrEmpty(lastError))
			{
				lastError = "Could not find Zalnofen database file.";
			}
			return check;
		}
		/// <summary>
		/// Creates the OTPDevices table.
		/// </summary>
		/// <returns>True if OTPDevices table was created successfully.</returns>
		internal static bool createOTPDevicesTable()
		{
			bool check = false;
			lastError = "";
			if (DataBaseExists)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "CREATE TABLE OTPDevices (device_id INTEGER PRIMARY KEY AUTOINCREMENT, otp_profile_id REFERENCES OTPProfiles(otp_profile_id), device_name TEXT NOT NULL, b32key TEXT NOT NULL, counter TEXT NOT NULL, type TEXT NOT NULL, UNIQUE (otp_profile_id, device_name))";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.ExecuteNonQuery();
							check = true;
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			else if (string.IsNullOrEmpty(lastError))
			{
				lastError = "Could not find Zalnofen database file.";
			}
			return check;
		}
		/// <summary>
		/// Creates the InviolateProfiles table.
		/// </summary>
		/// <returns>True if InviolateProfiles table was created successfully.</returns>
		internal static bool createInviolateProfilesTable()
		{
			bool check = false;
			lastError = "";
			if (DataBaseExists)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "CREATE TABLE InviolateProfiles (inviolate_profile_id INTEGER PRIMARY KEY AUTOINCREMENT, user_name TEXT NOT NULL UNIQUE, credential_uid TEXT NOT NULL, ms_time TEXT NOT NULL)";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.ExecuteNonQuery();
							check = true;
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			else if (string.IsNullOrEmpty(lastError))
			{
				lastError = "Could not find Zalnofen database file.";
			}
			return check;
		}
		/// <summary>
		/// Creates the InviolateRecords table.
		/// </summary>
		/// <returns>True if InviolateRecords table was created successfully.</returns>
		internal static bool createInviolateRecordsTable()
		{
			bool check = false;
			lastError = "";
			if (DataBaseExists)
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "CREATE TABLE InviolateRecords (record_id INTEGER PRIMARY KEY AUTOINCREMENT, inviolate_profile_id REFERENCES InviolateProfiles(inviolate_profile_id), pwd_group TEXT NOT NULL, record_name TEXT NOT NULL, data_three TEXT NOT NULL, data_one TEXT NOT NULL, data_two TEXT NOT NULL, description TEXT NOT NULL, salt_one TEXT NOT NULL, salt_two TEXT NOT NULL, url TEXT NOT NULL, record_user_name TEXT NOT NULL, UNIQUE (inviolate_profile_id, pwd_group, record_name))";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.ExecuteNonQuery();
							check = true;
						}
					}
				}
				catch (Exception e)
				{
					check = false;
					lastError = e.Message;
				}
			}
			else if (string.IsNullOrEmpty(lastError))
			{
				lastError = "Could not find Zalnofen database file.";
			}
			return check;
		}
		/// <summary>
		/// Gets user name and device name as an array of string concatenated by '/'.
		/// </summary>
		/// <returns>Returns user name and device name as an array of string concatenated by '/'.</returns>
		internal static string[] getProfileNames()
		{
			lastError = "";
			string[] profiles = new string[0];
			System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();
			try
			{
				using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
				{
					Conn.Open();
					string query = "SELECT OTPProfiles.user_name, OTPDevices.* FROM OTPProfiles, OTPDevices WHERE OTPProfiles.otp_profile_id= OTPDevices.otp_profile_id ORDER BY user_name, device_name";
					using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
					{
						using (SQLiteDataReader result = cmd.ExecuteReader())
						{
							while (result.Read())
							{
								temp.Add(result["user_name"] + "/" + result["device_name"]);
							}
							profiles = temp.ToArray();
						}
					}
				}
			}
			catch(Exception e)
			{
				lastError = e.Message;
				profiles = new string[0];
			}
			return profiles;
		}
		/// <summary>
		/// Gets a database entry from the specified column in the specified table corresponding to where clause as specified in arguments.
		/// </summary>
		/// <param name="tableName">Specifies the table name to get the database entry from.</param>
		/// <param name="columnName">Specifies the column name in the table.</param>
		/// <param name="whereClause">Specifies the where clause, can be of any complexity.</param>
		/// <returns>Returns the database value in the column corresponding to statement query of tableName, columnName and whereClause.</returns>
		internal static string GetValue(string tableName, string columnName, string whereClause)
		{
			string output = "";
			lastError = "";
			if (string.IsNullOrWhiteSpace(tableName) || string.IsNullOrWhiteSpace(whereClause) || string.IsNullOrWhiteSpace(columnName))
			{
				lastError = "A null or empty argument was supplied.";
				return output;
			}
			try
			{
				using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
				{
					Conn.Open();
					string query = "SELECT " + columnName + " FROM " + tableName + " WHERE " + whereClause;
					using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
					{
						using (SQLiteDataReader result = cmd.ExecuteReader())
						{
							if (result.Read())
							{
								output = result[columnName].ToString();
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				output = "";
				lastError = e.Message;
			}
			return output;
		}
		/// <summary>
		/// Gets a database entries from the specified column in the specified table corresponding to where clause as specified in arguments.
		/// </summary>
		/// <param name="tableName">Specifies the table name to get the database entries from.</param>
		/// <param name="columnName">Specifies the column name in the table.</param>
		/// <param name="whereClause">Specifies the where clause, can be of any complexity.</param>
		/// <returns>Returns the database records in the column corresponding to SQL query with tableName, columnName and whereClause.</returns>
		internal static string[] GetValues(string tableName, string columnName, string whereClause)
		{
			lastError = "";
			string[] output = new string[0];
			if (string.IsNullOrWhiteSpace(tableName) || string.IsNullOrWhiteSpace(whereClause) || string.IsNullOrWhiteSpace(columnName))
			{
				lastError = "Any argument supplied in method \"SQLiteHandler.GetValues()\" calling cannot be null or empty.";
				return output;
			}
			List<string> temp = new List<string>();
			try
			{
				using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
				{
					Conn.Open();
					string query = "SELECT " + columnName + " FROM " + tableName + " WHERE " + whereClause;
					using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
					{
						using (SQLiteDataReader result = cmd.ExecuteReader())
						{
							while (result.Read())
							{
								temp.Add(result[columnName].ToString());
							}
							output = temp.ToArray();
						}
					}
				}
			}
			catch (Exception e)
			{
				lastError = e.Message;
				output = new string[0];
			}
			return output;
		}
		/// <summary>
		/// Updates entry in the InviolateProfiles table. This operation is different from addInviolateProfileEntry methods as the arguments to be updated are optional. This means any of the argument which is not supplied will not be updated in the table, only the arguments which are supplied will be updated.
		/// </summary>
		/// <param name="existingUserName">User name to update entry under in the InviolateProfiles table.</param>
		/// <param name="newCredentialUid">New credentialUid to update entry under in the InviolateProfiles table.</param>
		/// <param name="newTimeMilliseconds">New timeMilliseconds to update entry under in the InviolateProfiles table.</param>
		/// <param name="newUserName">New userName to update entry under in the InviolateProfiles table.</param>
		/// <returns>True if the profile entry was updated.</returns>
		internal static bool updateInviolateProfileEntry
		(
			string existingUserName,
			string newCredentialUid = "",
			string newTimeMilliseconds = "",
			string newUserName = ""
		)
		{
			if (string.IsNullOrEmpty(existingUserName))
			{
				lastError = "Argument for parameter existingUserName cannot be null or empty in mehtod updateInviolateProfileEntry calling.";
				return false;
			}
			string fieldsToUpdate = "";
			string separator = "";
			List<SQLiteParameter> parameters = new List<SQLiteParameter>();
			if (!string.IsNullOrEmpty(newUserName))
			{
				fieldsToUpdate += (separator + " user_name=@newUserName");
				parameters.Add(new SQLiteParameter("@newUserName", newUserName));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newCredentialUid))
			{
				fieldsToUpdate += (separator + " credential_uid=@newCredentialUid");
				parameters.Add(new SQLiteParameter("@newCredentialUid", newCredentialUid));
				separator = ",";
			}
			if (!string.IsNullOrEmpty(newTimeMilliseconds))
			{
				fieldsToUpdate += (separator + " ms_time=@newTimeMilliseconds");
				parameters.Add(new SQLiteParameter("@newTimeMilliseconds", newTimeMilliseconds));
				separator = ",";
			}
			if (string.IsNullOrEmpty(fieldsToUpdate))
			{
				lastError = "Arguments for all updating parameters (newCredentialUid, newTimeMilliseconds, newUserName) cannot be null or empty in mehtod updateInviolateProfileEntry calling.";
				return false;
			}

			lastError = "";
			bool check = false;
			try
			{
				using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
				{
					Conn.Open();
					string query = "UPDATE InviolateProfiles SET" + fieldsToUpdate + " WHERE user_name=@existingUserName";
					using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
					{
						cmd.Parameters.AddRange(parameters.ToArray());
						cmd.Parameters.AddWithValue("@existingUserName", existingUserName);
						if (cmd.ExecuteNonQuery() > 0)
						{
							check = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				check = false;
				lastError = e.Message;
			}
			return check;
		}
		/// <summary>
		/// Read the corresponding records entries for a specified user name in the Inviolate tables.
		/// </summary>
		/// <param name="existingInviolateUsername">User name for which the Inviolate record entries are to be read.</param>
		internal static void ReadInviolateRecords(string existingInviolateUsername)
		{
			lastError = "";
			if (!string.IsNullOrWhiteSpace(existingInviolateUsername))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT * FROM InviolateRecords WHERE inviolate_profile_id IN ( SELECT inviolate_profile_id FROM InviolateProfiles WHERE user_name=@userName )";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@userName", existingInviolateUsername);
							using (SQLiteDataReader results = cmd.ExecuteReader())
							{
								while (results.Read())
								{
									Console.WriteLine("RecordId: " + results["record_id"] + "\tGroup: " + results["pwd_group"] + "\tRecordName: " + results["record_name"] + "\tDataThree: " + results["data_three"] + "\tDataOne: " + results["data_one"] + "\tDataTwo: " + results["data_two"] + "\tDescription: " + results["description"] + "\tSaltOne: " + results["salt_one"] + "\tSaltTwo: " + results["salt_two"] + "\tURL: " + results["url"] + "\tUserName:  " + results["record_user_name"]);
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					lastError = e.Message;
				}
			}
			else
			{
				lastError = "Argument for parameter existingInviolateUsername cannot be null or empty in mehtod ReadRecords calling.";
			}
		}
		/// <summary>
		/// Gets the record ids for a specified user name in the Inviolate tables.
		/// </summary>
		/// <param name="existingInviolateUsername">User name for which the Inviolate record ids are to be fetched from the InviolateRecords table.</param>
		/// <returns>An array of record ids corresponding to the specified user name in the InviolateProfiles and InviolateRecords table.</returns>
		internal static long[] GetInviolateRecordIDs(string existingInviolateUsername)
		{
			lastError = "";
			long[] output = new long[] { };
			List<long> temp = new List<long>();
			if (!string.IsNullOrWhiteSpace(existingInviolateUsername))
			{
				try
				{
					using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
					{
						Conn.Open();
						string query = "SELECT * FROM InviolateRecords WHERE inviolate_profile_id IN ( SELECT inviolate_profile_id FROM InviolateProfiles WHERE user_name=@userName )";
						using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
						{
							cmd.Parameters.AddWithValue("@userName", existingInviolateUsername);
							using (SQLiteDataReader results = cmd.ExecuteReader())
							{
								while (results.Read())
								{
									temp.Add(Convert.ToInt64(results["record_id"]));
								}
								output = temp.ToArray();
							}
						}
					}
				}
				catch (Exception e)
				{
					output = new long[] { };
					lastError = "Exception in method GetInviolateRecordIDs.\n" + e.Message;
				}
			}
			else
			{
				lastError = "Argument for parameter existingInviolateUsername cannot be null or empty in method GetInviolateRecordIDs.";
			}
			return output;
		}
		/// <summary>
		/// Gets the record entries for a specified user name in the Inviolate tables.
		/// </summary>
		/// <param name="existingInviolateUsername">User name for which the Inviolate record entries are to be read.</param>
		/// <returns>The user's InviolateRecords rows, each with the columns record_id, pwd_group, record_name, data_three, data_one, data_two, description, salt_one, salt_two, url and record_user_name.</returns>
		internal static string[][] getInviolateRecords(string existingInviolateUsername)
		{
			lastError = "";
			string[] columns = { "record_id", "pwd_group", "record_name", "data_three", "data_one", "data_two", "description", "salt_one", "salt_two", "url", "record_user_name" };
			List<string[]> output = new List<string[]>();
			try
			{
				using (SQLiteConnection Conn = new SQLiteConnection(ConnectionString))
				{
					Conn.Open();
					string query = "SELECT * FROM InviolateRecords WHERE inviolate_profile_id IN ( SELECT inviolate_profile_id FROM InviolateProfiles WHERE user_name=@userName )";
					using (SQLiteCommand cmd = new SQLiteCommand(query, Conn))
					{
						cmd.Parameters.AddWithValue("@userName", existingInviolateUsername);
						using (SQLiteDataReader results = cmd.ExecuteReader())
						{
							while (results.Read())
							{
								output.Add(columns.Select(column => results[column].ToString()).ToArray());
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				lastError = "Exception in method getInviolateRecords.\n" + e.Message;
			}
			return output.ToArray();
		}
	}
}
