CREATE TABLE Edition (e_id INTEGER PRIMARY KEY, edition TEXT);
CREATE TABLE grade (g_id INTEGER PRIMARY KEY, grade TEXT);
CREATE TABLE module (m_id INTEGER PRIMARY KEY, module TEXT);
CREATE TABLE volume (v_id INTEGER PRIMARY KEY, volume TEXT);
CREATE TABLE unit (u_id INTEGER PRIMARY KEY, unit TEXT);
CREATE TABLE TextContent (t_id INTEGER PRIMARY KEY, e_id INTEGER, g_id INTEGER, m_id INTEGER, v_id INTEGER, u_id INTEGER,
  title TEXT, content TEXT, fourKnow TEXT, relationWord TEXT, songName TEXT);
